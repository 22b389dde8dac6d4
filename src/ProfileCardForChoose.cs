/*
 * A card entry in the change popup that reuses ProfileCard's display. Its id is the position
 * passed to SetCard, not a serialized slot number. Clicking closes the popup and moves the
 * favorite for the slot in ChangedCardID to the card at that position. It then redraws that slot
 * and saves inventory and player data.
 */
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;

public class ProfileCardForChoose : ProfileCard
{
    [ContextMenu("Init for choose")]
    void Init() {
        _imgFrame = transform.Find("frame").GetComponent<Image>();
        _imgIcon = transform.Find("icon").GetComponent<Image>();
        _txtLvl = transform.Find("Level/Text").GetComponent<Text>();
        _txtEffect = transform.Find("txtEffect").GetComponent<Text>();
        _txtName = transform.Find("txtName").GetComponent<Text>();
        _btnChange = transform.GetComponent<ButtonAnimation>();
    }
    void Start()
    {
        _btnChange.onClick.AddListener(OnChangeClick);
      
    }
    public override void SetCard(PlayerCard favoriteCard, int cardIndex = 0) {
        base.SetCard(favoriteCard, cardIndex);
        // _id now indexes LsAllCard rather than naming a favorite slot, and the click handler
        // finds the chosen card by it.
        _id = cardIndex;
    }

    protected override void OnChangeClick() {
        ProfilePage profilePage = UIManager.Instance.ProfilePage;
        profilePage.ChangePopup.gameObject.SetActive(false);
        // The chooser listed the cards held now, won since the page woke too.
        profilePage.GetAllCard();
        // The chosen card receives the whole list, the target slot and its own position, then the
        // slot card at ChangedCardID re-reads its favorite through GetInfor.
        profilePage.LsAllCard[_id].ChangeFavoriteCard(profilePage.LsAllCard, profilePage.ChangedCardID, _id);
        profilePage.LsCard[profilePage.ChangedCardID].GetInfor();
        MonoService<GameData>.Instance.Inventory.SaveData();
        MonoService<GameData>.Instance.PlayerInfo.SaveData();
    }
}
