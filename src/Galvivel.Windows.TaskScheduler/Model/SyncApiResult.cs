/*
 * Result wrapper whose Success starts as true, so only failures need to set it.
 */
namespace Galvivel.Windows.TaskScheduler.Model
{
    /// <summary>
    /// 数据同步接口结果
    /// </summary>
    public class SyncApiResult<T>
    {
        public bool Success { get; set; } = true;

        public string Message { get; set; }

        public T InnerData { get; set; }
    }
}
