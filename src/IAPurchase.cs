/*
 * Connects to the in-app billing client and applies the no-ads purchase. Awake keeps the first
 * instance alive across scenes and starts the connection, and Update retries that start every two
 * seconds until the handlers are attached. On a successful connection, owned products are checked
 * and OnInitCompleted fires. Every finished purchase or restore hides the waiting screen shown by
 * BuyProduct, and purchases also raise OnTransactionEnd so callers can refresh their UI.
 */
using UnityEngine;
using System;


public class IAPurchase : MonoBehaviourSingleton<IAPurchase>
{
    public UIWidget widget;

    private bool initCallBack = false;
    public bool isInitDone = false;

    /// <summary>
    /// Label passed to BuyProduct and reported to analytics when the no-ads purchase succeeds.
    /// </summary>
    private string buyPlace;
    private  UICamera[] cameraTab;

    public bool IsClose = true;
    public float initDt = 0f;

    public event Action OnTransactionEnd = delegate { };
    public event Action OnInitCompleted = delegate { };

    void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            cameraTab = FindObjectsOfType<UICamera>();

            StartManually();
        }
        else
            DestroyImmediate(gameObject);
    }

    private void prepareList()
    {

    }


    public void StartManually()
    {
        // Each guard returns before initCallBack is set, so while offline Update keeps calling
        // this every two seconds; once the handlers are attached, Update stops calling it.
        if (!iOSBasicPlugin.IsInternet())
            return;

        if (UM_InAppPurchaseManager.Client.IsConnected)
            return;

        if (!initCallBack)
        {
            Debug.Log(" ###### INAPP ####### StartManually");
            initCallBack = true;

            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            UM_InAppPurchaseManager.Client.OnRestoreFinished += OnPurchasesRestoreFinishedAction;
            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    void Update()
    {
        initDt += Time.deltaTime;

        if (initDt > 2f)
        {
            initDt = 0;

            if (!initCallBack)
            {
                StartManually();
            }
        }
    }


    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        Debug.Log(" ###### INAPP ####### OnBillingConnectFinishedAction");

        // Detaches itself so the connection result is handled once; the purchase and restore
        // handlers stay attached.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;

        if (result.isSuccess)
        {
            isInitDone = true;
            Debug.Log("U_IAP Connection success: " + result.message);

            // Re-reads ownership so an earlier no-ads purchase takes effect as soon as billing is
            // available.
            RestorePurchasesAndroid();

            if (OnInitCompleted != null)
                OnInitCompleted();

        }
        else
        {

            Debug.Log("U_IAP Failed to connect: " + result.message);
        }
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        Debug.Log(" ###### INAPP #######  OnPurchaseFlowFinishedAction (UM_PurchaseResult result)");

        // Failed or null results still fall through to OnTransactionEnd and to closing the waiting
        // screen, so listeners run whatever the outcome.
        if ((result != null) && result.isSuccess)
        {
            if (result.product.id.Equals("com.renridex.empiremanagergold.noads"))
            {
                AdsManager.Instance.SetNoAds(true);
                ASingleton<FlurryLogic>.Instance.LogBuyInApp(BuyInAppType.NoAds, 1, buyPlace);
            }
        }
        else
        {
            Debug.Log("U_IAP OnPurchaseFlowFinishedAction");
        }

        if (OnTransactionEnd != null)
            OnTransactionEnd();

        OpenClose(false);
    }

    void OnPurchasesRestoreFinishedAction(UM_BaseResult res)

    {
        Debug.Log(" ###### INAPP #######  OnPurchasesRestoreFinishedAction(UM_BaseResult res)");
        OpenClose(false);
    }



    private void initProducts()
    {

    }
    UM_InAppProduct createProduct(string id, bool isConsumable)
    {
        return null;
    }


    //This function does the user requested item buying.
    public void BuyProduct(int id, string _buyPlace = "None")
    {
        // Stored before the internet check, so an offline attempt still replaces the previous
        // label.
        buyPlace = _buyPlace;
        if (!iOSBasicPlugin.IsInternet())
        {
            Debug.Log("iOSBasicPlugin.IsInternet");
            MonoBehaviourSingleton<NoInternetMenu>.Instance.OnShow(true);
            return;
        }

        // The waiting screen stays up until a purchase or restore result arrives and calls
        // OpenClose(false).
        OpenClose(true);

        Debug.Log("PRODUCT : " + UM_InAppPurchaseManager.InAppProducts[id].ToString());
        // id is an index into InAppProducts, not a store identifier; an index outside the list
        // throws before the purchase starts.
        UM_InAppPurchaseManager.Client.Purchase(UM_InAppPurchaseManager.InAppProducts[id]);
    }
    //This function resores items bought

    public void RestorePurchases()
    {
        if (!iOSBasicPlugin.IsInternet())
        {
            MonoBehaviourSingleton<NoInternetMenu>.Instance.OnShow(true);
            return;
        }


      
        // Reads the ownership of each known product through RestorePurchasesAndroid.
        RestorePurchasesAndroid();
    }

    public string GetProductPrice(int id)
    {
        return UM_InAppPurchaseManager.InAppProducts[id].LocalizedPrice;
    }

    public void OpenClose(bool open)
    {
        Debug.Log("OpenClose " + open);

        // WaitingScreen may not exist in the current scene, and the call is skipped then.
        if (MonoBehaviourSingleton<WaitingScreen>.Instance != null)
        {
            MonoBehaviourSingleton<WaitingScreen>.Instance.OnShow(open);
        }
    }

    public void DoNothing()
    {
    }

    void turnTouches(bool on)
    {
        for (int i = 0; i < cameraTab.Length; ++i)
        {
            cameraTab[i].eventType = on ? UICamera.EventType.UI_3D : UICamera.EventType.UI_2D;
        }
    }









    public void RestorePurchasesAndroid()
    {
        // Only the no-ads product is acted on, and other owned products are ignored; this loop
        // only ever enables no-ads and never turns it off.
        for (int i = 0; i < UM_InAppPurchaseManager.InAppProducts.Count; i++)
        {
            bool Purchased = UM_InAppPurchaseManager.Client.IsProductPurchased(UM_InAppPurchaseManager.InAppProducts[i]);
            if (Purchased)
            {
                string s = UM_InAppPurchaseManager.InAppProducts[i].id;

                if (s.Equals("com.renridex.empiremanagergold.noads"))
                {
                    Debug.Log("RESTORE NOADS");
                    AdsManager.Instance.SetNoAds(true);
                }
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // Runs on resume only; while offline this shows the no-internet menu each time the app
        // returns to the foreground.
        if (!pause)
        {
            RestorePurchases();
        }
    }
}
