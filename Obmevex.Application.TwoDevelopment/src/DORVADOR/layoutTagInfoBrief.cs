using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// A tag placed on a layout drawing for the drawing client: its frame position (X, offsets), deck and
    /// area, and (for a base point) the tags laid out relative to it.
    /// </summary>
    public class layoutTagInfoBrief
    {
        public string EngineDataID { get; set; }
        public string TagNumber { get; set; }
        /// <summary>Library file to draw the tag with.</summary>
        public string FileId { get; set; }
        public string PixelOnDwg { get; set; }
        public double X { get; set; }
        public string XOff { get; set; }
        public string YOff { get; set; }
        public string deck { get; set; }
        public string area { get; set; }
        public List<layoutTagInfoBrief> Tags { get; set; } = new List<layoutTagInfoBrief>();
    }
}
