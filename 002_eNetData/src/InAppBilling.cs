/*
 * Wraps the IAP billing calls for one user. Init stores the user ID, user type and a completion
 * callback, initialises IAP with a fixed game number, and then requests the product list. The
 * completion callback runs before the list is checked, so it fires even when no list arrives. A
 * non-null list is kept in pl and flagged as received. PurchaseStart forwards a consumable
 * purchase and hands IAP.Balance to the caller along with the result.
 */
using System.Collections.Generic;

public class InAppBilling {
    private string HBGameNo = 218.ToString();
    private string HBUserID = string.Empty;
    private int HBUserType;
    //프로덕트 리스트
    private GetProductEnd productEnd;
    private bool bProductList = false;
    private List<IAPProduct> pl;

    public InAppBilling() {
    }

    public void Init(string ID, int UserType, GetProductEnd getProductEnd) {
        productEnd = getProductEnd;
        HBUserID = ID;
        HBUserType = UserType;

        IAP.init(HBGameNo, HBUserID, true);
        GetProductList();
        NSDebug.DebugLog("IAP.init, hanbitbilling init + HBUserID:" + HBUserID + "HBUserType" + HBUserType);
    }

    public void GetProductList() {
        IAP.requestProductData(productList => {
            if (productEnd != null) productEnd();

            if (productList == null) return;

            NSDebug.DebugLog("Product list received, Count :" + productList.Count);
            pl = productList;
            bProductList = true;
        });
    }

    public int GetGameID() {
        // The string is set once from an integer literal in its initializer, so this parse always
        // succeeds.
        return int.Parse(HBGameNo);
    }

    //결제 코드
    public void PurchaseStart(eInappOrderType type_, string shopCode_, string productId_, PurchaseCallback cb) {
        NSDebug.DebugLog("PurchaseStart(int iGoodleIndex, PurchaseCallback cb) >>>> type_ : " + type_ + ", shopCode_ : " + shopCode_ + ", ProductID : " + productId_);

        IAP.purchaseConsumableProduct(type_, shopCode_, productId_, (didSucceed, resultData) => {
            if (cb != null)
                cb(didSucceed, IAP.Balance, resultData);
        });
    }
}
