/*
 * Attribute that tags a bridge handler class with its command name, as in
 * BridgeProtocolApi("openProduct") on OpenProdectApi; the parameterless constructor leaves Name
 * null.
 */
using System;

namespace Galvivel.Windows.AppBusiness.Communication.BridgeProtocols
{
    public class BridgeProtocolApiAttribute:Attribute
    {
        public BridgeProtocolApiAttribute()
        {
            
        }
        public BridgeProtocolApiAttribute(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// 桥协议名称
        /// </summary>
        public  string Name { get; set; }
    }
}
