namespace evtelio.autofac.extension
{
    /// <summary>
    /// Marker of a BLL interface: RegisterIBLL() resolves the interfaces that derive from it.
    /// </summary>
    public interface IBLL
    {
    }

    /// <summary>
    /// Marker of a BLL class: RegisterIBLL() registers every class carrying it by its interfaces.
    /// </summary>
    public interface BLL
    {
    }
}
