using UnityEngine;

public class GiftWonModeInfo
{
    public bool isWon; // 궁전 보물함에서 뭔가 하나라도 받았는지? (true : 하나라도 받음 / false : 불량품)
    public int kindOfGift; // 뭔가 받았다면 뭘 받았는지?
    public int giftCount; // 무엇을 얼마나 받았는지?

    /// <summary>
    /// Stores arguments unchecked; kind and count are not tied to isWon.
    /// </summary>
    public GiftWonModeInfo( bool isWon, int kindOfGift, int giftCount )
    {
        this.isWon = isWon;
        this.kindOfGift = kindOfGift;
        this.giftCount = giftCount;
    }

}
