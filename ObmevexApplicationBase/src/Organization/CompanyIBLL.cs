/*
 * Puts the company list behind an interface; CompanyBLL passes each call straight to its own
 * CompanyService.
 */
using System.Collections.Generic;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：公司
    /// </summary>
    public interface CompanyIBLL
    {
        IEnumerable<CompanyEntity> GetList();
    }

    /// <summary>
    /// 描 述：公司
    /// </summary>
    public class CompanyBLL : CompanyIBLL
    {
        private CompanyService companyService = new CompanyService();

        public IEnumerable<CompanyEntity> GetList()
        {
            return companyService.GetList();
        }
    }
}
