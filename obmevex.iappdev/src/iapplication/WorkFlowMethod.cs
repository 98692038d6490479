using System.Threading.Tasks;

namespace obmevex.iapplication
{
    /// <summary>
    /// 流程插件：按 BLLName 名取出后执行
    /// </summary>
    public interface IWorkFlowMethod
    {
        Task Execute(WfMethodParameter parameter);
    }

    /// <summary>
    /// 任务调度插件：按 BLLName 名取出后执行
    /// </summary>
    public interface ITsMethod
    {
        Task Execute();
    }

    /// <summary>
    /// 流程插件的参数
    /// </summary>
    public class WfMethodParameter
    {
    }
}
