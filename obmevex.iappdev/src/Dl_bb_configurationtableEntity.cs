/*
 * Holds one dl_bb_configurationtable row as settable properties, with the string id marked Key;
 * nothing here reads or checks the values.
 */
using cd.dapper.extension;

namespace obmevex.iappdev
{
    [Table("dl_bb_configurationtable")]
    public class Dl_bb_configurationtableEntity
    {
        [Key]
        public string id { get; set; }
        public string p_WorkStation { get; set; }
        public string p_ProductType { get; set; }
        public string p_MaterialNo { get; set; }
        public string p_MaterialName { get; set; }
        public int? p_AssembleSort { get; set; }
        public int? p_ChannelLocation { get; set; }
        /// <summary>
        /// p_AssembleSort, p_ChannelLocation, p_Quantity, p_IsOrNoTight and p_IsServo are int?, and
        /// p_TightValue is double?, so each starts as null and stays null unless set.
        /// </summary>
        public int? p_Quantity { get; set; }
        public int? p_IsOrNoTight { get; set; }
        public double? p_TightValue { get; set; }
        public int? p_IsServo { get; set; }
        /// <summary>
        /// p_Servo1, p_Servo2 and p_SleeveSelection are free strings, and this type imposes no
        /// format on them.
        /// </summary>
        public string p_Servo1 { get; set; }
        public string p_Servo2 { get; set; }
        public string p_SleeveSelection { get; set; }
        public string p_param1 { get; set; }
        public string p_param2 { get; set; }
        public string p_param3 { get; set; }
        public string p_param4 { get; set; }
        public string p_param5 { get; set; }
    }
}
