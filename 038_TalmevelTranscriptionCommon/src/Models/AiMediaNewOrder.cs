/*
 * Holds the order id and customer order id that come back when an order is created.
 */
namespace Talmevel.Transcription.Common.Models
{
	// Sample reply {"order_id":6274687,"customer_order_id":"a_TalmevelCallbackHandlerTest_18c377f2-23ee-4be9-95b0-5c14424db3ff_v2_javascriptisverybadsort"}
	internal class AiMediaNewOrder
	{
		public string order_id;
		public string customer_order_id;
	}
}
