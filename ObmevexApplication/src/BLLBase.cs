using evtelio.autofac.extension;

namespace obmevex.application
{
    /// <summary>
    /// 业务层基类: carries the BLL marker, so RegisterIBLL() registers every subclass by its interfaces.
    /// </summary>
    public abstract class BLLBase : BLL
    {
    }
}
