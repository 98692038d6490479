/*
 * Supplies the fixed set of database table names that a project backup copies. Each call builds
 * and returns a new list, so a caller such as the backup job can add its own entry without
 * changing what later calls return.
 */
using System.Collections.Generic;

namespace Obmevex.Application.Web.Common
{
    public class BackupTable
    {
        /// <summary>
        /// Returns 44 names in the order written here, with their mixed casing kept as it is.
        /// </summary>
        public static List<string> GetBackupTableList()
        {
            // Adding or removing a name here changes which tables every later project backup
            // includes.
            List<string> list = new List<string>
            {
                "ec_enginedata_property",
                "ec_enginedata_pixel",
                "ec_enginedata",
                "ec_objecttypelib",
                "ec_objecttypep",
                "ec_objecttype",
                "ec_property",
                "ec_propertyg",
                "ec_operate_log",
                "ec_drawing_publish",
                "ec_drawing_syn",
                "ec_drawing_file",
                "ec_drawing_catalogue",
                "ec_library_file",
                "ec_library_catalogue",
                "ec_template_file",
                "ec_template_catalogue",
                "ec_dataitem",
                "ec_dataitemdetail",
                "ec_report_catalogue",
                "ec_report_file",
                "ec_enginedata_propertyhis",
                "ec_reltype",
                "ec_enginedata_rel",
                "ec_cable_set",
                "ec_relData",
                "ec_access",
                "ec_notification",
                "ec_case",
                "ec_CircuitBreaker",
                "ec_cable_set_wire",
                "ec_Panel",
                "ec_Panel_Channel",
                "ec_Panel_Strip",
                "ec_panel_strip_term",
                "ec_projectSettings",
                "ec_Softtag",
                "ec_Wire_Group",
                "ec_wire_group_log",
                "ec_wire_group_notice",
                "ec_wire_group_propertyhis",
                "ec_Wire_Group_Template",
                "ec_Wire_Terminal",
                "ec_parallel_cable"
            };
            return list;
        }
    }
}
