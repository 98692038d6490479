using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// A cable end as the drawing client sends it: the cable's pixel handle on a drawing, the handle of the
    /// equipment pixel it is joined to, which end it is, and whether the join is to be removed.
    /// </summary>
    public class CableConnRel
    {
        public string DrawingID { get; set; }
        public string CablePixelID { get; set; }
        public string TagPixelID { get; set; }
        public bool IsEnd1 { get; set; }
        public bool NeedRemove { get; set; }
    }

    /// <summary>A cable with the tag numbers of the equipment at its two ends.</summary>
    public class CableConnRes
    {
        public string CableID { get; set; }
        public string End1Tag { get; set; }
        public string End2Tag { get; set; }
    }

    /// <summary>The run of a cable: its ends and the tags it passes, in order from end 1 to end 2.</summary>
    public class CableWayRes
    {
        public string CableID { get; set; }
        public string CablePixelID { get; set; }
        public string End1Tag { get; set; }
        public string End2Tag { get; set; }
        public List<string> Way { get; set; } = new List<string>();
    }
}
