/*
 * Runs the charging tab, where each kind of payment has a button and a panel at the same index.
 * Opening a kind shows its panel and asks ChargingBoxViewScript for that kind's data. The Show
 * methods then fill the panel with one of three things: a telco dropdown and card-value text,
 * pooled rows for store or SMS packages, or a captcha image loaded from a URL. The card and
 * gift-code buttons send what was typed through the same singleton and clear the fields. A
 * gift-code try also asks for a fresh captcha.
 */
using System;
using System.Collections;
using System.Linq;
using BrareVo.Home.IAP;
using BrareVo.Home.View;
using GameProtocol.PAY;
using UnityEngine;
using UnityEngine.UI;
using Utilites;
using View.DialogEx;

namespace BrareVo.Home.ChargingBox
{
    /// <summary>
    /// The charging tab: a button and a panel for each kind of payment the server offers, indexed
    /// by ChargingBoxViewScript.PayDefine: phone cards, in-app packages, SMS and gift codes.
    /// </summary>
    public class PaymentViewScript : MonoBehaviour
    {
        /// <summary>
        /// btnCates[i] and goCates[i] belong to the PayDefine value i, so both arrays must follow
        /// the enum's order.
        /// </summary>
        [SerializeField]
        private Button[] btnCates;
        [SerializeField]
        private GameObject[] goCates;

        [Header("Card")]
        [SerializeField]
        private Dropdown dropdownTelco;
        [SerializeField]
        private InputField inputCardNumber;
        [SerializeField]
        private InputField inputCardSerial;
        [SerializeField]
        private Button btnChargeCard;
        [SerializeField]
        private Text txtCardValues;

        [Header("Packages")]
        [SerializeField]
        private Transform holderPackages;

        [Header("Gift code")]
        [SerializeField]
        private InputField inputGiftcode;
        [SerializeField]
        private InputField inputCaptcha;
        [SerializeField]
        private Image imgCaptcha;
        [SerializeField]
        private Button btnRefreshCaptcha;
        [SerializeField]
        private Button btnGiftcode;

        void Start()
        {
            for (int i = 0; i < btnCates.Length; i++)
            {
                // cate is copied inside the loop so that each listener keeps its own index rather
                // than the shared loop variable, which ends at btnCates.Length.
                ChargingBoxViewScript.PayDefine cate = (ChargingBoxViewScript.PayDefine)i;
                btnCates[i].onClick.AddListener(() => OpenCate(cate));
            }
            btnChargeCard.onClick.AddListener(BtnChargeCardClicked);
            btnRefreshCaptcha.onClick.AddListener(() => ChargingBoxViewScript.Instance.RequestRefreshCaptchaClicked());
            btnGiftcode.onClick.AddListener(BtnGiftcodeClicked);
        }

        /// <summary>
        /// Shows the buttons of the kinds offered and opens the first.
        /// </summary>
        public void ShowActiveCates(byte[] cates)
        {
            for (int i = 0; i < btnCates.Length; i++)
            {
                // A button shows only when its index is among the offered bytes.
                btnCates[i].gameObject.SetActive(cates.Contains((byte)i));
            }
            // Empty cates opens no panel and sends no request.
            if (cates.Length > 0)
            {
                OpenCate((ChargingBoxViewScript.PayDefine)cates[0]);
            }
        }

        void OpenCate(ChargingBoxViewScript.PayDefine cate)
        {
            // Only the panel at the kind's index is shown; a value past goCates hides them all.
            for (int i = 0; i < goCates.Length; i++)
            {
                goCates[i].SetActive(i == (int)cate);
            }
            ChargingBoxViewScript box = ChargingBoxViewScript.Instance;
            switch (cate)
            {
                case ChargingBoxViewScript.PayDefine.TELCO:
                    box.RequestGetListTelcomPayment();
                    break;
                // Both stores share one request and are told apart by the kind passed in.
                case ChargingBoxViewScript.PayDefine.APPLE:
                case ChargingBoxViewScript.PayDefine.GOOGLE:
                    box.RequestGetListIAPPackage(cate);
                    break;
                case ChargingBoxViewScript.PayDefine.SMS:
                    box.RequestGetListSMSPackage();
                    break;
                case ChargingBoxViewScript.PayDefine.GIFT_CODE:
                    // The gift-code panel needs only a captcha to start.
                    box.RequestRefreshCaptchaClicked();
                    break;
            }
        }

        /// <summary>
        /// The telcos to choose from, and each telco's card values with the PELRINIX they give at
        /// the rate.
        /// </summary>
        public void ShowListTelcom(TelcoDetail[] telcos, long[] branchIds, float rate)
        {
            // The options are cleared first so that a repeated answer does not append to the old
            // list.
            dropdownTelco.ClearOptions();
            foreach (TelcoDetail telco in telcos)
            {
                dropdownTelco.options.Add(new Dropdown.OptionData(telco.Telco));
            }
            // Builds one line per telco, listing each card value next to Math.Round(value * rate).
            // For example, a value of 100000 at rate 0.8 shows beside 80000.
            txtCardValues.text = string.Join("\n", telcos.Select(telco => telco.Telco + ": " + string.Join(", ", telco.Packages.Select(value =>
                MoneyHelper.FormatAbsoluteWithoutUnit(value) + " = " + MoneyHelper.FormatAbsoluteWithoutUnit((long)Math.Round(value * rate))))));
        }

        void BtnChargeCardClicked()
        {
            // With no telcos loaded, the telco is sent empty instead of indexing an empty options
            // list.
            string telco = dropdownTelco.options.Count > 0 ? dropdownTelco.options[dropdownTelco.value].text : string.Empty;
            ChargingBoxViewScript.Instance.RequestChargingCardTelcom(telco, inputCardNumber.text.Trim(), inputCardSerial.text.Trim());
            // The number and serial are cleared right after sending, before any answer comes back.
            inputCardNumber.text = string.Empty;
            inputCardSerial.text = string.Empty;
        }

        public void ShowListIapGoogle(Product[] products)
        {
            // Google and Apple answers fill the same pooled rows.
            ShowPackages(products);
        }

        public void ShowListIapApple(Product[] products)
        {
            ShowPackages(products);
        }

        /// <summary>
        /// A row for each package; a tap buys it from the store.
        /// </summary>
        void ShowPackages(Product[] products)
        {
            // The store manager is handed the products before the rows that buy them are built.
            IAPManager.Instance.InitPurchasePackage(products);
            ClearPackages();
            foreach (Product product in products)
            {
                AddRow(product.PakageId, MoneyHelper.FormatAbsoluteWithoutUnit(product.Price) + " = " + MoneyHelper.FormatAbsoluteWithoutUnit(product.Cash) + " PELRINIX")
                    .AddListener(() => IAPManager.Instance.OnPurchaseClicked(product.PakageId));
            }
        }

        /// <summary>
        /// A row for each package with what it costs and gives, and the message to send for each
        /// telco.
        /// </summary>
        public void ShowListSmsPackage(SmsPackage[] packages, SmsDetail[] details)
        {
            ClearPackages();
            foreach (SmsPackage package in packages)
            {
                // SMS rows get no listener, and AddRow has already emptied any old ones, so these
                // rows only display.
                AddRow("sms" + package.Amount, MoneyHelper.FormatAbsoluteWithoutUnit(package.Amount) + " = " + MoneyHelper.FormatAbsoluteWithoutUnit(package.Cash) + " PELRINIX");
            }
            foreach (SmsDetail detail in details)
            {
                // Telco syntax rows follow the package rows in the same holder, one per telco.
                AddRow(detail.Telco, detail.Telco + ": " + detail.Syntax + " → " + detail.Number);
            }
        }

        void ClearPackages()
        {
            // Returns every spawned row of the ChargingItem prefab, which backs both store and SMS
            // rows.
            Co.ObjectPool.RecycleAll(Co.ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.ChargingItem].prefab);
        }

        /// <summary>
        /// A pooled row with its name and text; answers its tap event, emptied of an earlier use.
        /// </summary>
        Button.ButtonClickedEvent AddRow(string name, string text)
        {
            GameObject row = Co.ObjectPool.Spawn(Co.ObjectPool.instance.startupPools[(int)HomeScript.PrefabMapping.ChargingItem].prefab, holderPackages);
            row.name = name;
            row.GetComponentInChildren<Text>().text = text;
            Button.ButtonClickedEvent onClick = row.GetComponent<Button>().onClick;
            // A pooled row keeps the listeners from its last use. Without this step, a store row
            // reused as an SMS row would still start a purchase.
            onClick.RemoveAllListeners();
            return onClick;
        }

        public void ShowCaptchaImage(string url)
        {
            // The old answer would not match the new image, so the input is cleared.
            inputCaptcha.text = string.Empty;
            StartCoroutine(LoadCaptcha(url));
        }

        IEnumerator LoadCaptcha(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            // On success the whole texture becomes the sprite, with its pivot at the bottom-left
            // (Vector2.zero). On error a notification is shown and the old image stays.
            if (string.IsNullOrEmpty(www.error))
            {
                imgCaptcha.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
            }
            else
            {
                DialogExViewScript.Instance.ShowNotification(www.error);
            }
        }

        /// <summary>
        /// A captcha is used up by each try, so a new one is asked for.
        /// </summary>
        void BtnGiftcodeClicked()
        {
            ChargingBoxViewScript.Instance.RequestChargingGiftcode(inputGiftcode.text.Trim(), inputCaptcha.text.Trim());
            // Only the gift code is cleared here; the captcha input is cleared when a new image
            // arrives through ShowCaptchaImage.
            inputGiftcode.text = string.Empty;
            ChargingBoxViewScript.Instance.RequestRefreshCaptchaClicked();
        }
    }
}
