/*
 * Handles five bridge commands from the page for managing local products, and each class is bound
 * to its command name through BridgeProtocolApi. Each handler reads its arguments from the raw
 * JSON in context.JsonString and parses it into a typed BridgeProtocol<T>, because the untyped
 * message only holds an empty BaseData. Install, uninstall and reorder write through DbService
 * first and then repeat the change in AppBaseConfig.Instance.ProductList, which getLocalProducts
 * returns. Uninstall is refused while the product is still open in ProductManager. openProduct
 * only raises the OpenProductInNewTabItem event.
 */
using System.Collections.Generic;
using Galvivel.Windows.AppBusiness.Communication.BridgeProtocols;
using Galvivel.Windows.AppBusiness.Protocol;
using Galvivel.Windows.BaseModel;
using Galvivel.Windows.Common;
using Galvivel.Windows.Models.Event;
using Galvivel.Windows.Service.Database;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocolApis.Portal
{
    [BridgeProtocolApi("installProduct")]
    public class AddProductApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var request = context.JsonString.DeserializeJsonToObject<BridgeProtocol<ProtalProductViewModel>>();
            DbService.GetInstance().AddProduct(request.args.Data);
            // Runs after the database write, so if AddProduct throws, the in-memory list is left
            // unchanged.
            AppBaseConfig.Instance.ProductList.Add(request.args.Data);
            return new ApiResult<object>();
        }
    }
    [BridgeProtocolApi("uninstallProduct")]
    public class DeleteProductApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var request = context.JsonString.DeserializeJsonToObject<BridgeProtocol<ProtalProductViewModel>>();
            // Open products are keyed by appClientCode, falling back to productName when the
            // client code is null; for example, a product with no client code and the name X is
            // looked up under X.
            var code= request.args.Data.appClientCode??request.args.Data.productName ;
            // A hit means the product is still open, so the handler returns Flag false with a
            // message asking to close it first, and it leaves both the database and the list
            // untouched.
            if (AppBaseConfig.Instance.ProductManager.ContainsKey(code))
            {
                return new ApiResult<object>()
                {
                    Flag=false,
                    Message="卸载前，请关闭打开的产品"
                };
            }
            DbService.GetInstance().DeleteProduct(request.args.Data.id);
            // Removes every entry with the matching id, so duplicates in memory all go.
            AppBaseConfig.Instance.ProductList.RemoveAll(p => p.id == request.args.Data.id);
            return new ApiResult<object>();
        }
    }
    [BridgeProtocolApi("getLocalProducts")]
    public class GetLocalProductsApi : IBridgeProtocol<List<ProtalProductViewModel>>
    {
        public override ApiResult<List<ProtalProductViewModel>> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            return new ApiResult<List<ProtalProductViewModel>>()
            {
                ServiceResult=new WebApiResult<List<ProtalProductViewModel>>()
                {
                    InnerData= AppBaseConfig.Instance.ProductList
                }
            };
        }
    }
    [BridgeProtocolApi("updateProductOrder")]
    public class UpdateProductOrderApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var request = context.JsonString.DeserializeJsonToObject<BridgeProtocol<ProtalProductList>>();
            DbService.GetInstance().UpdateProductOrder(request.args.Data.list);
            // The incoming list replaces the in-memory one, so its order becomes the order in
            // memory too, and products left out of the request drop out of memory.
            AppBaseConfig.Instance.ProductList =request.args.Data.list;
            return new ApiResult<object>();
        }
    }

    [BridgeProtocolApi("openProduct")]
    public class OpenProdectApi : IBridgeProtocol<object>
    {
        public override ApiResult<object> DoExecute(BridgeProtocol input, BridgeProtocolContext context)
        {
            var request = context.JsonString.DeserializeJsonToObject<BridgeProtocol<ProtalProductViewModel>>();
            // With no subscriber the null-conditional call does nothing, and the command still
            // returns success.
            EventHelper.OpenProductInNewTabItem?.Invoke(request.args.Data);
            return new ApiResult<object>();
        }
    }
}
