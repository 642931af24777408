using System.Threading.Tasks;

namespace Galvivel.Windows.Broker.Services
{
    /// <summary>
    /// 网络质量评估服务接口
    /// </summary>
    public interface INetworkQualityService
    {
        /// <summary>
        /// 获取网络质量评分 (0-100)
        /// </summary>
        /// <returns>网络质量评分</returns>
        Task<int> GetNetworkQualityScoreAsync();

        /// <summary>
        /// 检查网络是否在线
        /// </summary>
        /// <returns>是否在线</returns>
        Task<bool> IsOnlineAsync();

        /// <summary>
        /// 建议的批次大小
        /// </summary>
        /// <param name="baseBatchSize">基础批次大小</param>
        /// <returns>建议的批次大小</returns>
        Task<int> GetRecommendedBatchSizeAsync(int baseBatchSize);
    }
}
