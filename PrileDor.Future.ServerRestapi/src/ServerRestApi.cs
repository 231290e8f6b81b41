/*
 * Wraps one exchange implementation of IRestApi, chosen by class name when the object is built,
 * and forwards every call to it unchanged. The constructor builds an Autofac container that maps
 * the named class to IRestApi and resolves one instance into manager. After that, each public
 * method, SetKey included, only delegates to that instance.
 */
using Autofac;
using PrileDor.Future.ServerRestapi.Entity;
using NLog;
using System;
using System.Collections.Generic;
namespace PrileDor.Future.ServerRestapi

{
    public class ServerRestApi
    {
        Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The public setter lets callers replace the resolved implementation, and every forwarding
        /// method uses whatever instance is held here at the time of the call.
        /// </summary>
        public IRestApi manager { get; set; }
        public void SetKey(string sec_key, string api_key, string extend1 = "")
        {
            manager.SetKey(sec_key, api_key, extend1);
        }

        public ServerRestApi(string ApiType)
        {

            try
            {
                // ApiType is a bare class name in this namespace, so "HuoBiRestapi" becomes
                // "PrileDor.Future.ServerRestapi.HuoBiRestapi". Without an assembly name,
                // Type.GetType searches only the calling assembly and the core library. With
                // throwOnError set to true, an unknown name throws instead of returning null.
                var assType = Type.GetType(string.Format("PrileDor.Future.ServerRestapi.{0}", ApiType), true);
                var inter = Type.GetType("PrileDor.Future.ServerRestapi.IRestApi", true);
                var builder = new ContainerBuilder();
                // Registering the concrete type as IRestApi is what lets Resolve<IRestApi> below
                // return an instance of the chosen class.
                builder.RegisterType(assType).As(inter);
                var container = builder.Build();

                manager = container.Resolve<IRestApi>();
            }
            catch (Exception)
            {
                // Errors from lookup or resolution reach the caller unchanged, so a failed
                // construction yields no object.
                throw;
            }

        }

        public TickerModel ticker(string symbol, string contract_type)
        {
            return manager.ticker( symbol, contract_type);
        }
        public DepthModel depth(string symbol, string site, string contract_type)
        {
            return manager.depth( symbol,  site,  contract_type);
        }
        public TradeModel trade(string symbol, string contract_type, string type, string price, string amount, string match_price, string lever_rate)
        {
            return manager.trade( symbol,  contract_type,  type,  price,  amount,  match_price,  lever_rate);
        }
        public OrderInfoModel orderinfo(string symbol, string contract_type, string orderid)
        {
            return manager.orderinfo( symbol, contract_type,orderid);
        }
        public CancelOrderModel cancel_order(string symbol, string contract_type, string orderid)
        {
            return manager.cancel_order(symbol,  contract_type, orderid);
        }


        public List<KlineInfo> get_lineinfo(string symbol, string contract_type, string period, string limit)
        {
            return manager.get_lineinfo( symbol,  contract_type,  period,  limit);
        }
        public List<BalanceInfo> get_balance(string symbol)
        {
            return manager.get_balance(symbol);
        }

        public List<future_hold_amount> future_hold_amounts(string symbol)
        {
            return manager.future_hold_amounts(symbol);
        }
        public string future_position_4fix(string symbol, string contract_type)
        {
            return manager.future_position_4fix(symbol, contract_type);
        }
        public string future_position(string symbol, string contract_type)
        {
            return manager.future_position(symbol, contract_type);
        }
    }
}
