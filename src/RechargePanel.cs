using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


// 充值面板
public class RechargePanel : PlaneBase
{
    private static string PrefabPath = "Prefab/Main/rechargePanel";
    private static RechargePanel instance = null;

    private GameObject panelClose;

    // 充值物品列表信息
    public class ProductInfo
    {
        private Text productNum;
        private Text productCost;
        private Image productIcon;
        private GameObject recharge;

        private Payment payment;

        // 支付平台
        private enum PaymentPlatform
        {
            WX = 1,
            AS = 2
        }

        public ProductInfo(GameObject obj)
        {
            UGUIUtils.Attach(obj, this);
            UGUIUtils.AddListenClick(recharge, Payment);
        }

        public void Refresh(Payment info)
        {
            payment = info;

            productNum.text = info.ProductNum.ToString() + UGUIUtils.GetPropNameByType(info.ProductType);
            productCost.text = "充值" + info.ProductCost.ToString() + "元";
            productIcon.sprite = UGUIUtils.Load<Sprite>("Image/Main/gameStore/" + info.ProductIcon);
        }

        void Payment()
        {
            string[] products = payment.ProductId.Split('|');

            if(products.Length > 1)
            {
            }
            else if(products.Length == 1)
            {
                Puchase(products[0]);
            }
        }

        void Puchase(string productID)
        {
            WaitRelevant.WaitMsg("支付中...", true);

            // 支付点区分渠道方式
            string[] payInfo = productID.Split(':');
            PlatformHelper.PaymentPlatformInit((int)System.Enum.Parse(typeof(PaymentPlatform), payInfo[0]));
            PlatformHelper.Payment(payInfo[1]);

            GenericHelp.StartCor(WaitForDeal());
        }

        /// <summary>
        /// 等待充值处理完成 
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitForDeal()
        {
            while (PlatformHelper.GetPaymentSDKState() == PlatformHelper.SDKState.STATE_WAIT)
            {
                yield return null;
            }

            if (PlatformHelper.GetPaymentSDKState() == PlatformHelper.SDKState.STATE_SUCCESS)
            {
                // 设置本地key-value支付信息
                string tmpReceipt = PlatformHelper.GetReceipt();
                PlayerPrefs.SetString(PaymentInfo.ReceiptKey, tmpReceipt);

                // 向服务器提交插入充值信息
                GenericHelp.StartCor(PaymentInfo.Instance.RequestPaymentToServer(tmpReceipt, PlayerInfo.RoleID));
            }
            else if (PlatformHelper.GetPaymentSDKState() == PlatformHelper.SDKState.STATE_FAILE)
            {
                WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                MessageBox.ShowText("购买失败");
            }

            yield return null;
        }
    }

    private List<ProductInfo> productsInfo = new List<ProductInfo>();
    private GameObject rechargeModel;

    public static RechargePanel Open(Transform parent = null)
    {
        if (!instance)
        {
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
        {
            instance.gameObject.SetActive(true);
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UGUIUtils.Attach(this.gameObject, this);

        UGUIUtils.AddListenClick(panelClose, Close);

        Refresh();
    }

    void Refresh()
    {
        rechargeModel.SetActive(false);
#if UNITY_EDITOR || UNITY_WEBPLAYER
        string os = "windows";
#elif UNITY_ANDROID
        string os = "Android";
#else
        string os = "windows";		
#endif
        if (RootData.PaymentDic.ContainsKey(os))
        {
            List<Payment> infos = RootData.PaymentDic[os];

            foreach (Payment item in infos)
            {
                GameObject gameObj = GameObject.Instantiate(rechargeModel, rechargeModel.transform.parent, false);
                gameObj.SetActive(true);
                ProductInfo product = new ProductInfo(gameObj);
                product.Refresh(item);
                productsInfo.Add(product);
            }
        }        
    }

    void Close()
    {
        this.Disable();
    }
}
