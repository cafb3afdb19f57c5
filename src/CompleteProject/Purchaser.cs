/*
 * Sets up the in-app store with a single non-consumable product, buys it after a connectivity
 * check and records the result in PlayerPrefs. Start calls InitializePurchasing. The store's
 * callback, OnInitialized, caches the controller and extension provider in static fields, then
 * BuyProductID looks the product up into removeAds and saves its localized price. BuyNonConsumable
 * and Restore_NonConsumable_product each fetch a fixed web address first as a connectivity test,
 * and the purchase reaches the store only if removeAds was found. ProcessPurchase and the restore
 * callback both set the ShowAds key to 0.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using System.Collections;

namespace CompleteProject
{

    public class Purchaser : MonoBehaviour, IStoreListener
    {


        /// <summary>
        /// Assigned in Start, so it is null until this component has started.
        /// </summary>
        public static Purchaser Instance;

        /// <summary>
        /// Static, so it outlives this component, and Start skips initialization when it is already
        /// set. IsInitialized reports true only when both this and the extension provider are
        /// non-null.
        /// </summary>
        private static IStoreController m_StoreController;         
        private static IExtensionProvider m_StoreExtensionProvider; 

        public static string RemoveAdnonConsumable = "com.towerjumpremoveadvertisement";


		/// <summary>
		/// Filled only by BuyProductID after a successful initialization. While it stays null,
		/// checkpurchase hides the loader and buys nothing.
		/// </summary>
		public static Product removeAds;


        void Awake()
        {

        }

        void Start()
        {
            Instance = this;
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }

        }

        /// <summary>
        /// Returns at once if already initialized. Otherwise the result arrives later through
        /// OnInitialized or OnInitializeFailed.
        /// </summary>
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            builder.AddProduct(RemoveAdnonConsumable, ProductType.NonConsumable);

            UnityPurchasing.Initialize(this, builder);
        }
        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        public void Stop_Purchase()
        {
            StopCoroutine ("checkpurchase");
        }

        /// <summary>
        /// Ends in one of three states on the Home_Scene_Manager loader. A failed request hides
        /// children 0 and 1 and shows child 2 for two seconds. A missing product or a good
        /// connection hides the whole loader.
        /// </summary>
        public IEnumerator checkpurchase(Product pro)
        {
            print ("Will Check Internet............................... For Purchase");
            WWW www = new WWW ("http://www.google.com");
            yield return www;

            if (www.error != null) {
                FindObjectOfType<Home_Scene_Manager> ().Loader.transform.GetChild (0).gameObject.SetActive (false);
                FindObjectOfType<Home_Scene_Manager> ().Loader.transform.GetChild (1).gameObject.SetActive (false);
                FindObjectOfType<Home_Scene_Manager> ().Loader.transform.GetChild (2).gameObject.SetActive (true);
                StartCoroutine (Set_false_no_internet ());
                print ("Internet Nathi for Purchase............................");
            } 
            else if (removeAds == null) {
				print ("Internet 6 for Purchase..............................But Product is null");
				FindObjectOfType<Home_Scene_Manager> ().Loader.gameObject.SetActive (false);
            } else {
				FindObjectOfType<Home_Scene_Manager> ().Loader.gameObject.SetActive (false);
				print ("Internet 6 for Purchase..............................");
				// Hands pro to the store, which reports back through ProcessPurchase or
				// OnPurchaseFailed.
				m_StoreController.InitiatePurchase (pro);
            }
        }

		IEnumerator Set_false_no_internet()
		{
			yield return new WaitForSeconds (2f);
			FindObjectOfType<Home_Scene_Manager> ().Loader.gameObject.SetActive (false);
		}


        public void BuyConsumable()
        {

        }

        public void BuyConsumable1()
        {

        }
        public void BuyConsumable2()
        {

        }
        public void BuyConsumable3()
        {

        }
        public void BuyConsumable4()
        {

        }

        public void BuyNonConsumable()
        {
			StartCoroutine (checkpurchase (removeAds));
        }

		public void BuyNonConsumable1()
		{

		}


        public void Restore_NonConsumable_product()
        {
            StartCoroutine(CheckConnectionRestore());
        }

        /// <summary>
        /// Only iPhone and macOS players restore anything. On other platforms, or when the request
        /// fails, nothing is changed.
        /// </summary>
        IEnumerator CheckConnectionRestore()
        {
            WWW www = new WWW ("http://www.google.com");
            yield return www;

            if (www.error == null)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer ||
                    Application.platform == RuntimePlatform.OSXPlayer)
                {
                    Debug.Log("RestorePurchases started ...");


                    var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                    apple.RestoreTransactions((result) =>
                        {
                            if (result)
                            {
                                PlayerPrefs.SetInt("ShowAds", 0);

                                // Covers level11 through level20 (i from 11 to 20). A level is set
                                // to 1 only where it reads 0, so other stored values are left as
                                // they are.
                                for (int i = 11; i < 21; i++)
                                {
                                    if (PlayerPrefs.GetInt("level" + i) == 0)
                                    {
                                        PlayerPrefs.SetInt("level" + i, 1);
                                    }
                                }
                            }

                            Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                        });
                }
            }
            else
            {
                print ("Internet Nathi for Restore............................");
            }
        }

        /// <summary>
        /// Looks the product up and saves its localized price string under price6. No purchase is
        /// started here.
        /// </summary>
        private void BuyProductID()
        {
                if (IsInitialized())
                {
					removeAds = m_StoreController.products.WithID(RemoveAdnonConsumable);
				if (removeAds != null && removeAds.availableToPurchase)
                    {
						PlayerPrefs.SetString ("price6", removeAds.metadata.localizedPriceString);
						print ("Price__6 = " + removeAds.metadata.localizedPriceString);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
        }


        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
            // Runs the lookup only after both fields are cached, because IsInitialized needs both
            // to be set.
            BuyProductID();
        }




        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {

            // Compares the product id ordinally. Any other product is acknowledged without
            // changing PlayerPrefs.
            if (String.Equals(args.purchasedProduct.definition.id, RemoveAdnonConsumable, StringComparison.Ordinal))
            {

                PlayerPrefs.SetInt("ShowAds", 0);
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Complete tells the store the purchase is finished, so it is not delivered to
            // ProcessPurchase again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {

            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
