using System.Collections.Generic;
using PlayFab.ClientModels;

/// <summary>
/// Redeems a code through the title's own coupon function on the server.
/// </summary>
public class PlayFabReedemCouponRequest : PlayFabCloudRequest<PlayFabReedemCouponRequest.CouponResponse>
{
    public enum CouponResponseStatus
    {
        Success,
        NotFound,
        AlreadyUsed,
        Failed
    }

    public class CouponResponse
    {
        public CouponResponseStatus status;
        public List<ItemInstance> items;
    }

    public PlayFabReedemCouponRequest(string code) : base("RedeemCoupon", new { Code = code }, new CouponResponse { status = CouponResponseStatus.Failed })
    {
    }
}
