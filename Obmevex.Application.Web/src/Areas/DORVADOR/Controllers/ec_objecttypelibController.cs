/*
 * Reads and saves the library-file links of one object type through the BLL field. Saving hands
 * the whole deserialized list for objectTypeID to the BLL in one call. GetObjectTypeLib is the
 * same call ec_library_fileController makes to choose which files appear in its tree.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_objecttypelibController : MvcControllerBase
    {
        private ec_objecttypelibIBLL ec_objecttypelibIBLL = new ec_objecttypelibBLL();

   
        #region  获取数据
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetObjectTypeLib(string objectTypeID, string ProjectId)
        {
            var data = ec_objecttypelibIBLL.GetObjectTypeLib(objectTypeID, ProjectId);
            return Success(data);
        }
        #endregion
        #region  提交数据
        [HttpPost]
        [AjaxOnly]
        public ActionResult SaveObjectTypeLib(string objectTypeID, string strEntity, string ProjectId)
        {
            var entity = strEntity.ToList<ec_objecttypelibEntity>();
            ec_objecttypelibIBLL.SaveObjectTypeLib(objectTypeID, entity, ProjectId);
            return Success("保存成功！");
        }
        #endregion
    }
}
