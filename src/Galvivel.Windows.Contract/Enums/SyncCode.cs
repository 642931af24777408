/*
 * Gives each kind of synchronised data a code from 0 to 25, one per member, with no gaps. Stored
 * or sent values depend on these numbers, so existing members keep their values and a new kind
 * takes the next free code, 26. The lower-case member names are used as they stand.
 */
namespace Galvivel.Windows.Contract.Enums
{
    /// <summary>
    /// 与后台约定的编码
    /// </summary>
    public enum SyncCode
    {
        dic = 0,
        patient = 1	,
        commondity = 2,
        prescription = 3,
        registration = 4,
        precontract = 5,
        chineseCommodity = 6,
        sysLableDetail = 7,
        sysLableMain = 8,
        retail = 9,
        clinicEmploy = 10,
        clinicSetting = 11,
        allClinicEmploy = 12,
        template = 13,
        supplier = 14,
        breakTime = 15,
        notice = 16,
        cueTone = 17,
        securityChange = 18,
        powerChange = 19,

        /// <summary>
        /// 病例同步
        /// </summary>
        caseSyn=20,
        /// <summary>
        /// 病例模板下载
        /// </summary>
        templateDownload =21,

        // 诊所端打印选项数据更新
        clinicPrinter = 22,

        // 诊所整体分类收藏数据更新
        clinicLabelCategory = 23,

        // 诊所常用的分类、标签关联数据更新
        clinicLabelCategoryTag = 24,

        // 标签分类排序接口服务
        clinicLabelSort = 25

    }
}
