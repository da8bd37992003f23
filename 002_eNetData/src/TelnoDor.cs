/*
 * Talks to a remote billing web API with form-encoded POST requests for the product list, order
 * numbers, charges and point balance, tagging each with the game number and, for most, the user id
 * given to the constructor. Each public method builds a parameter string and sends it through
 * GetWebRequest. SetOrderNo and ChargeProduct strip double quotes from the reply, split it on '|'
 * and read the first field as a numeric status. ChargeProduct takes an order number, such as the
 * one SetOrderNo returns, together with the store's order id and purchase token.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

public class TelnoDor
{
    private string HbGameNo = string.Empty;
    private string UserId = string.Empty;

    private string ApiUrl = "https://api.billing.example/Billing";

    /// <summary>
    /// These are the goodKind values sent to the server; the methods below all send OS_ANDROID.
    /// </summary>
    private const string OS_ANDROID = "29";
    private const string OS_IOS = "30";


    public TelnoDor(string gameNo, string userId)
    {
        this.HbGameNo = gameNo;
        this.UserId = userId;
    }

    /// <summary>
    /// 상품 리스트
    /// </summary>
    /// <returns>상품 리스트 JSON</returns>
    public string ProductList()
    {
        string resultJSON = string.Empty;

        string goodKind = string.Empty;
        goodKind = OS_ANDROID;

        // Only gameKey and goodKind are posted here. The raw reply is returned with its quotes
        // intact, and if the request fails, resultJSON holds the exception message rather than
        // JSON.
        string parameter = string.Format("gameKey={0}&goodKind={1}", this.HbGameNo, goodKind);

        bool bGetResult = GetWebRequest(ApiUrl + "/Goods", parameter, "POST", out resultJSON);

        NSDebug.DebugLog(ApiUrl + "/Goods " + parameter + " " + resultJSON + "  " + bGetResult.ToString());

        return resultJSON;
    }

    /// <summary>
    /// 주문번호 발생
    /// </summary>
    /// <param name="productId">상품ID</param>
    /// <returns>-1 None, 0 SUCCESS, 1 PAYMENT_NOT_MATCH, 2 UNKNOWN SYSTEM</returns>
    public int SetOrderNo(string productId, out string orderNo)
    {
        string result = string.Empty;
        string goodKind = string.Empty;
        orderNo =string.Empty;


        goodKind = OS_ANDROID;

        string parameter = string.Format("gameKey={0}&userID={1}&itemNo={2}&goodKind={3}", this.HbGameNo, this.UserId, productId, goodKind);
        bool bGetResult = GetWebRequest(ApiUrl + "/Check", parameter, "POST", out result);

        NSDebug.DebugLog("/Check " + parameter + " " + result + " " + bGetResult.ToString());

        // Quotes are removed before splitting, so a reply "0|12345" becomes 0|12345, which sets
        // orderNo to 12345 and returns 0.
        result = result.Replace("\"", string.Empty);
        if (bGetResult)
        {
            string[] resultItem = result.Split(new char[] { '|' });

            if (resultItem[0] == "0")
            {
                orderNo = resultItem[1];
            }

            return int.Parse(resultItem[0]); // -1 None, 0 SUCCESS, 1 PAYMENT_NOT_MATCH, 2 UNKNOWN SYSTEM
        }
        else
        {
            // -1 marks a failed request, which is kept apart from the server's own status codes.
            return -1;
        }

    }

    /// <summary>
    /// 웹문의 충전 요청
    /// </summary>
    /// <returns>-1 None, 0 SUCCESS, 1 NO PRODUCT, 2 FAIL, 3 PAYMENT_NOT_MATCH, 4 USER EXIST, 5 PURCHASE CHECK FAIL, 6 OVERLAP, 9 UNKNOWN SYSTEM, 10 IP” 인경우 - IP Invalid Error(설정된 IP가 아닌 다른 IP에서 접근함)</returns>
    public int ChargeProduct(string productId,string orderNo, string storeOrderId, string storePurchaseToken, out string balance)
    {
        string result = string.Empty;
        string goodKind = string.Empty;
        balance =string.Empty;


        goodKind = OS_ANDROID;

        // orderNum carries orderNo, acptNo carries storeOrderId and actEncryt carries
        // storePurchaseToken.
        string parameter = string.Format("gameKey={0}&userID={1}&itemNo={2}&goodKind={3}&orderNum={4}&acptNo={5}&actEncryt={6}",
                            this.HbGameNo, this.UserId, productId, goodKind, orderNo, storeOrderId, storePurchaseToken);

        bool bGetResult = GetWebRequest(ApiUrl + "/Charge", parameter, "POST", out result);

        NSDebug.DebugLog("/Charge " + result + " " + bGetResult.ToString());

        result = result.Replace("\"", string.Empty);
        if (bGetResult)
        {
            string[] resultItem = result.Split(new char[] { '|' });

            if (resultItem[0] == "0")
            {
                // On success, balance receives the whole quote-stripped reply with the status
                // field included, so 0|500 gives balance "0|500".
                balance = result;
            }


            return int.Parse(resultItem[0]);
        }
        else
        {
            return -1;
        }

    }

    /// <summary>
    /// 포인트 잔액 조회
    /// </summary>
    public string Balance()
    {
        string resultData = string.Empty;

        string parameter = string.Format("gameKey={0}&userID={1}", this.HbGameNo, this.UserId);
        // The success flag is not checked here, so on a failed request the caller gets the
        // exception message with its quotes removed.
        GetWebRequest(ApiUrl + "/Balance", parameter, "POST", out resultData);

        resultData = resultData.Replace("\"", string.Empty);

        return resultData;
    }


    /// <summary>
    /// Sends parameterData as a UTF-8 form body and reads the whole response as UTF-8 text. It
    /// returns true with the body, or false with the WebException message in resultData. Other
    /// exception types are not caught here.
    /// </summary>
    private static bool GetWebRequest(string url, string parameterData, string method, out string resultData)
    {
        try
        {
            // 파라미터(POST) 설정
            UTF8Encoding encode = new UTF8Encoding();
            byte[] data = encode.GetBytes(parameterData);

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);

            // The connection is closed after each request rather than reused.
            httpWebRequest.KeepAlive = false;
            httpWebRequest.Method = method;
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            // Content-Length must be the byte count, not the character count: a Korean character
            // such as 한 takes 3 bytes in UTF-8.
            httpWebRequest.ContentLength = data.Length;

            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            requestStream.Flush();
            requestStream.Close();

            // 서버 응답 읽기
            HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            Stream responseStream = httpWebResponse.GetResponseStream();
            StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);

            resultData = streamReader.ReadToEnd();

            return true;
        }
        catch (WebException ex)
        {
            resultData = ex.Message;
            return false;
        }
    }


}
