namespace Obmevex.Application.Base.TableCode
{
    /// <summary>
    /// 描 述：默认角色。The template roles (and their users) are stored under this value in the
    /// ProjectId column; a new project copies them (see ec_projectController.CopyRole).
    /// </summary>
    public static class DefaultRole
    {
        public const string RoleId = "DefaultRole";
    }
}
