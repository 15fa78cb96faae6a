/*
 * Plays level 3, the top-down room, from ChooseCharacter. A Start popup holds back control until
 * it is closed, swipes move the character, walking over items collects them, and a timer of
 * controlled seconds ends in the SaveMe popup. The tests check target texts, the character's
 * position against PlayerPivot, popup ids, the level and the wallet.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Zenject;
using static Play;

/// <summary>The top-down room level (level 3): start, collecting, the timer and revive, outfits.</summary>
public class TopDownTests
{
    private static Vector3 Character => Host.Find("Character").transform.position;

    /// <summary>From ChooseCharacter at level 3, the play button loads the room.</summary>
    private static void ToRoom()
    {
        // Three seconds cover the load screen.
        Run("tap PlayButton", "seconds 3");
        Assert.Equal("Room_TopDown", SceneName);
    }

    [Fact]
    public void RoomPlacedAndTargetsShown_TheCharacterWaitsForTheStartPopupToClose()
    {
        ToChooseCharacter(3);
        ToRoom();
        Vector3 pivot = Host.Find("PlayerPivot").transform.position;
        Assert.Equal(pivot, Character);
        Assert.Equal(PopupId.Start, Popups.LastPopupId);
        Assert.Equal("Find 3 parts in the room 0/3", Text("Target1"));
        Assert.Equal("Seconds played 0/30", Text("Target2"));
        // The swipe is ignored while the Start popup is open, so the character stays on the pivot.
        Run("swipe right", "seconds 1");
        Assert.Equal(pivot, Character);
        Run("tap CloseButton", "seconds 0.5", "swipe right", "seconds 1");
        Assert.True(Character.x > pivot.x + 2f);
    }

    [Fact]
    public void WalkingIntoItemsHidesAndCountsThem_CollectingAllWinsWithTheWinPopup()
    {
        ToChooseCharacter(3);
        ToRoom();
        // One second of moving right reaches the Gear; going up and then left collects the other
        // two parts.
        Run("tap CloseButton", "seconds 0.5", "swipe right", "seconds 1");
        Assert.Null(Host.Find("Gear"));
        Assert.Equal("Find 3 parts in the room 1/3", Text("Target1"));
        Run("swipe up", "seconds 1", "swipe left", "seconds 1");
        Assert.Equal("Find 3 parts in the room 3/3", Text("Target1"));
        // Collecting all three raises the level to 4 at once, and the character stays still until
        // the Win popup appears 2.1 s later.
        Assert.Equal(4, GameSettings.CurrentLevel);
        Vector3 stopped = Character;
        Run("seconds 2.1");
        Assert.Equal(stopped, Character);
        Assert.NotNull(Host.Find("Win(Clone)"));
    }

    [Fact]
    public void TimeRunsOutToTheSaveMePopup_RevivingForBoltsExtendsTheTime()
    {
        ToChooseCharacter(3);
        ToRoom();
        // After 31 s of control the 30 s limit has passed.
        Run("tap CloseButton", "seconds 31");
        Assert.NotNull(Host.Find("SaveMe(Clone)"));
        Assert.Equal("Seconds played 30/30", Text("Target2"));
        Run("tap ReviveButton", "seconds 1");
        Assert.Null(Host.Find("SaveMe(Clone)"));
        Assert.Equal(300, PlayerWallet.Bolts);
        // A revive raises the limit from 30 to 90 seconds and leaves 300 bolts.
        Assert.Equal("Seconds played 30/90", Text("Target2"));
        Run("swipe right", "seconds 1");
        Assert.True(Character.x > Host.Find("PlayerPivot").transform.position.x + 2f);
    }

    [Fact]
    public void ReplayAfterALossStartsTheTargetsFromZero()
    {
        ToChooseCharacter(3);
        ToRoom();
        // The steps close Start, run out the time, close SaveMe without reviving, close the next
        // popup, and wait 3 s to return to ChooseCharacter.
        Run("tap CloseButton", "seconds 31", "tap CloseButton", "seconds 1", "tap CloseButton", "seconds 3");
        Assert.Equal("ChooseCharacter", SceneName);
        ToRoom();
        Assert.Equal("Seconds played 0/30", Text("Target2"));
    }

    [Fact]
    public void OutfitItemsOnTheRoomCharacterAreScaledForTheRoom()
    {
        ToChooseCharacter(3);
        // Equips NoLick's Cap and Vest before entering the room, where they show at 1.4 times
        // scale.
        foreach (CharacterCustomizationItemConfig item in CharacterCustomizationItemConfigHolder.Load().Configs
            .Where(c => c.Character == RunnerCharacterID.NoLick && (c.Name == "Cap" || c.Name == "Vest")))
            GameSettings.GetEquippedItem(item.Character, item.Category).Equip(item);
        ToRoom();
        Assert.Equal(Vector3.one * 1.4f, Host.Find("Cap(Clone)").transform.localScale);
        Assert.Equal(Vector3.one * 1.4f, Host.Find("Vest(Clone)").transform.localScale);
    }

    [Fact]
    public void TimerCountsOnlyTimeUnderControl_AndFailsAtTheLimit()
    {
        ToChooseCharacter(3);
        ToRoom();
        // The 5 s spent behind the Start popup count nothing, since the timer only moves once the
        // popup is closed.
        Run("seconds 5");
        Assert.Equal("Seconds played 0/30", Text("Target2"));
        Run("tap CloseButton", "seconds 29.5");
        Assert.False(Popups.IsAnyPopupsOpened);
        Run("seconds 1");
        Assert.Equal(PopupId.SaveMe, Popups.LastPopupId);
        Run("seconds 2");
        Assert.Equal("Seconds played 30/30", Text("Target2"));
    }

    [Fact]
    public void ReviveGivesSixtySecondsMore_ThenTheTimerFailsAgain()
    {
        ToChooseCharacter(3);
        ToRoom();
        // After the revive, 59.5 s still shows no popup, 60.5 s brings SaveMe back, and the next
        // revive costs 150.
        Run("tap CloseButton", "seconds 31", "tap ReviveButton", "seconds 59.5");
        Assert.False(Popups.IsAnyPopupsOpened);
        Run("seconds 1");
        Assert.Equal(PopupId.SaveMe, Popups.LastPopupId);
        Assert.Equal("150", Text("Cost"));
    }
}
