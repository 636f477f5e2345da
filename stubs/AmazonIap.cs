// Stand-in of the Amazon In-App Purchasing v2 Unity plugin (com.amazon.device.iap.cpt): a store
// that answers unpaid. Each request is logged and answered a frame later, as from a store:
// product data SUCCESSFUL with an empty product map (it knows no prices, so the buttons keep their
// own text), every purchase FAILED, purchase updates SUCCESSFUL with no receipts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
    public delegate void PurchaseResponseDelegate(PurchaseResponse eventName);
    public delegate void GetProductDataResponseDelegate(GetProductDataResponse eventName);
    public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse eventName);

    public class SkusInput
    {
        public List<string> Skus { get; set; }
    }

    public class SkuInput
    {
        public string Sku { get; set; }
    }

    public class ResetInput
    {
        public bool Reset { get; set; }
    }

    public class RequestOutput
    {
        public string RequestId { get; set; }
    }

    public class AmazonUserData
    {
        public string UserId { get; set; }
        public string Marketplace { get; set; }
    }

    public class PurchaseReceipt
    {
        public string ReceiptId { get; set; }
        public long CancelDate { get; set; }
        public long PurchaseDate { get; set; }
        public string Sku { get; set; }
        public string ProductType { get; set; }
    }

    /// <summary>
    /// ProductData here has only Price. The plugin's class also carries fields such as Sku, Title
    /// and Description, which this stub lacks.
    /// </summary>
    public class ProductData
    {
        public string Price { get; set; }
    }

    public class PurchaseResponse
    {
        public string RequestId { get; set; }
        public AmazonUserData AmazonUserData { get; set; }
        public PurchaseReceipt PurchaseReceipt { get; set; }
        public string Status { get; set; }
    }

    public class GetProductDataResponse
    {
        public string RequestId { get; set; }
        public Dictionary<string, ProductData> ProductDataMap { get; set; }
        public string Status { get; set; }
    }

    public class GetPurchaseUpdatesResponse
    {
        public string RequestId { get; set; }
        public List<PurchaseReceipt> Receipts { get; set; }
        public string Status { get; set; }
    }

    public interface IAmazonIapV2
    {
        RequestOutput GetProductData(SkusInput skusInput);
        RequestOutput Purchase(SkuInput skuInput);
        RequestOutput GetPurchaseUpdates(ResetInput resetInput);

        void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
        void RemovePurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
        void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
        void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate);
        void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
        void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
    }

    public class AmazonIapV2Impl : IAmazonIapV2
    {
        private static AmazonIapV2Impl _instance;

        public static IAmazonIapV2 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AmazonIapV2Impl();
                }
                return _instance;
            }
        }

        private readonly List<PurchaseResponseDelegate> purchaseListeners = new List<PurchaseResponseDelegate>();
        private readonly List<GetProductDataResponseDelegate> productDataListeners = new List<GetProductDataResponseDelegate>();
        private readonly List<GetPurchaseUpdatesResponseDelegate> purchaseUpdatesListeners = new List<GetPurchaseUpdatesResponseDelegate>();
        private int lastRequest;
        private bool reset;

        private AmazonIapV2Impl()
        {
        }

        public RequestOutput GetProductData(SkusInput skusInput)
        {
            RequestOutput output = NewRequest();
            string skus = skusInput == null || skusInput.Skus == null ? string.Empty : string.Join(", ", skusInput.Skus);
            Debug.Log("[iap] GetProductData " + skus);
            GetProductDataResponse response = new GetProductDataResponse
            {
                RequestId = output.RequestId,
                ProductDataMap = new Dictionary<string, ProductData>(),
                Status = "SUCCESSFUL"
            };
            Answer(() =>
            {
                foreach (GetProductDataResponseDelegate listener in productDataListeners.ToArray())
                {
                    listener(response);
                }
            });
            return output;
        }

        public RequestOutput Purchase(SkuInput skuInput)
        {
            RequestOutput output = NewRequest();
            string sku = skuInput == null || skuInput.Sku == null ? string.Empty : skuInput.Sku;
            Debug.Log("[iap] Purchase " + sku);
            // The user id and marketplace are fixed strings, and the receipt is empty with zero
            // dates. The plugin fills these from the Amazon store.
            PurchaseResponse response = new PurchaseResponse
            {
                RequestId = output.RequestId,
                AmazonUserData = new AmazonUserData { UserId = "stand-in-user", Marketplace = "stand-in" },
                PurchaseReceipt = new PurchaseReceipt
                {
                    ReceiptId = string.Empty,
                    CancelDate = 0,
                    PurchaseDate = 0,
                    Sku = sku,
                    ProductType = string.Empty
                },
                Status = "FAILED"
            };
            Answer(() =>
            {
                foreach (PurchaseResponseDelegate listener in purchaseListeners.ToArray())
                {
                    listener(response);
                }
            });
            return output;
        }

        public RequestOutput GetPurchaseUpdates(ResetInput resetInput)
        {
            RequestOutput output = NewRequest();
            Debug.Log("[iap] GetPurchaseUpdates reset=" + (resetInput != null && resetInput.Reset));
            GetPurchaseUpdatesResponse response = new GetPurchaseUpdatesResponse
            {
                RequestId = output.RequestId,
                Receipts = new List<PurchaseReceipt>(),
                Status = "SUCCESSFUL"
            };
            Answer(() =>
            {
                foreach (GetPurchaseUpdatesResponseDelegate listener in purchaseUpdatesListeners.ToArray())
                {
                    listener(response);
                }
            });
            return output;
        }

        public void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate)
        {
            purchaseListeners.Add(responseDelegate);
        }

        public void RemovePurchaseResponseListener(PurchaseResponseDelegate responseDelegate)
        {
            purchaseListeners.Remove(responseDelegate);
        }

        public void AddGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate)
        {
            productDataListeners.Add(responseDelegate);
        }

        public void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate responseDelegate)
        {
            productDataListeners.Remove(responseDelegate);
        }

        public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate)
        {
            purchaseUpdatesListeners.Add(responseDelegate);
        }

        public void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate)
        {
            purchaseUpdatesListeners.Remove(responseDelegate);
        }

        private RequestOutput NewRequest()
        {
            // Ids run "request-1", "request-2" and so on, counted per instance, so a store made
            // after Reset starts again at "request-1". The plugin's ids come from the store.
            lastRequest++;
            return new RequestOutput { RequestId = "request-" + lastRequest };
        }

        /// <summary>Delivers the answer at the start of the next frame, unless the store was reset.</summary>
        private void Answer(Action deliver)
        {
            Engine.NextFrame(() =>
            {
                if (!reset)
                {
                    deliver();
                }
            });
        }

        /// <summary>Forgets the store with its listeners; answers still pending are dropped.</summary>
        internal static void Reset()
        {
            if (_instance != null)
            {
                _instance.reset = true;
                _instance = null;
            }
        }
    }
}
