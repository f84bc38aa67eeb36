/*
 * Wraps a store purchase result from either Android billing or iOS StoreKit so callers can read
 * one set of properties without knowing the platform. Each constructor fills only one of the two
 * result fields, with a new object built from the passed object's values, and leaves the other
 * null. IsSuccess, Message, Receipt and Signature check Application.platform first and then read
 * the matching field. They return false or an empty string on any other platform or when that
 * field is null. The iOS receipt text is not taken from the result, so the caller must assign
 * iosReceiptJSON after construction.
 */
using SA.IOSNative.StoreKit;

/// <summary>
/// 인앱결제 결과
/// </summary>
public class InAPPBillingResult
{
    /// <summary>
    /// 안드로이드 인앱결제 결과
    /// </summary>
    public BillingResult android_result;
    /// <summary>
    /// iOS 인앱결제 결과
    /// </summary>
    public PurchaseResult ios_result;

    /// <summary>
    /// iOS 영수증 정보
    /// </summary>
    public string iosReceiptJSON = string.Empty;

    /// <summary>
    /// 안드로이드
    /// </summary>
    public InAPPBillingResult(BillingResult data)
    {
        // A new BillingResult is built from the three values instead of keeping the passed
        // reference.
        android_result = new BillingResult(data.Response, data.Message, data.Purchase);
    }

    /// <summary>
    /// iOS
    /// </summary>
    public InAPPBillingResult(PurchaseResult data)
    {
        ios_result = new PurchaseResult(data.ProductIdentifier, data.State, data.ApplicationUsername, data.Receipt, data.TransactionIdentifier);
    }

    /// <summary>
    /// 결재성공여부
    /// </summary>
    public bool IsSuccess
    {
        get
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                return (android_result != null) ? android_result.IsSuccess : false;
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                return (ios_result != null) ? ios_result.IsSucceeded : false;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 결제 메시지
    /// 실패한 경우 사유를
    /// </summary>
    public string Message
    {
        get
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                return (android_result != null) ? android_result.Message : string.Empty;
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                if (ios_result != null)
                {
                    // On iOS a failed purchase gives the error's message, and any other purchase
                    // gives the name of its State value, so a successful result does not give an
                    // empty string.
                    return (ios_result.HasError) ? ios_result.Error.Message : ios_result.State.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 영수증
    /// </summary>
    public string Receipt
    {
        get
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                // Only android_result is null-checked here, so its Purchase must be set whenever a
                // result exists.
                return (android_result != null) ? android_result.Purchase.OriginalJson : string.Empty;
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                // ios_result.Receipt is not used here; the value stays empty unless iosReceiptJSON
                // was assigned after construction.
                return iosReceiptJSON;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 서명 정보
    /// </summary>
    public string Signature
    {
        get
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                return (android_result != null) ? android_result.Purchase.Signature : string.Empty;
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                // On iOS the transaction identifier is returned in the place of a signature.
                return (ios_result != null) ? ios_result.TransactionIdentifier : string.Empty;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
