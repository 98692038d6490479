using System;

namespace obmevex.database
{
    /// <summary>
    /// Class built by GetTypeBilder: its type, whether it holds large data, and the byte[] column.
    /// </summary>
    public class TypeModel
    {
        public Type ClassType { get; set; }

        public bool IsBigData { get; set; }

        public string ByteColName { get; set; }
    }
}
