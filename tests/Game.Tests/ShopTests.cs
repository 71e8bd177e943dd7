// The shop, the LAB (job 28): opened from a level's HUD, its tabs driven with GUI clicks as a player does.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	[Theory]
	[InlineData("OFFENSIVE", 1, "campForta", 50)]
	[InlineData("OFFENSIVE", 2, "campElectro", 50)]
	[InlineData("DEFENSIVE", 1, "invizibilitate", 50)]
	[InlineData("DEFENSIVE", 2, "nivelScutBomba", 50)]
	[InlineData("SPECIALS", 1, "controlaerian", 40)]
	[InlineData("SPECIALS", 2, "incetinitor", 80)]
	public void UpgradeTabsBuyTheNextLevelWithGold(string tab, int row, string key, int price)
	{
		// Starting at level 1 makes the bought level 2, which both the key and its Aparent copy
		// must reach.
		fs.SetInt(key, 1);
		inventory.Venit(100);
		GameObject p = Play(3);
		Click("textButLab");
		Assert.True(p.GetComponent<shop>().isOpen());
		Click(tab);
		Assert.True(Drawn(" " + price));
		// The row picks which of the tab's UPGRADE buttons is clicked, and the gold left is 100
		// minus the row's price.
		Click("UPGRADE", row);
		Assert.Equal(2, fs.GetInt(key));
		Assert.Equal(100 - price, inventory.CatiBani());
		Host.Frames(60);
		// The Aparent copy reaches level 2 only after the 60 frames run.
		Assert.Equal(2, fs.GetInt(key + "Aparent"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ShortOfGoldJumpsToTheGoldTabAndAPaidPackBuysTheChosenUpgrade()
	{
		inventory.Venit(20);
		GameObject p = Play(3);
		Click("textButLab");
		// With 20 gold the Force Field, priced 30, is 10 short, so the shop jumps to the gold tab
		// and buys nothing.
		Click("UPGRADE");
		Host.Frame();
		Assert.True(Drawn("You need 10 more GoldBalls!"));
		Assert.True(Drawn("Visit my friend's blog"));
		Assert.Equal(0, fs.GetInt("campForta"));
		Assert.Equal(20, inventory.CatiBani());
		// the store's callback for a paid pack: only a test calls it, the stand-in store never does
		p.GetComponent<shop>().ShpCumpara("com.adv.fbl.smallpackgb");
		// The pack takes gold from 20 to 150, 30 of it logged as a gift; confirming the proceed
		// dialog then buys the Force Field for 30, leaving 120.
		Assert.Equal(150, inventory.CatiBani());
		Assert.True(Said("You've received 30 GoldBalls as a gift!"));
		Assert.Contains("Force Field | You now have enough Gold Balls. Proceed with the upgrade/buy? | Yes -> MSG_PROCEED_BUY_CUR_PROD", myUtilMgr.lines.Last());
		Assert.True(Program.Confirm());
		Assert.Equal(1, fs.GetInt("campForta"));
		Assert.Equal(120, inventory.CatiBani());
		Assert.Empty(Host.errors);
	}

	// The main menu's shop as a player reaches it: level 3 unlocked, level 4's unlock (the price grows
	// with the unlocks taken) confirmed short of gold.
	static shop MenuShop(int unlocksTaken)
	{
		// The unlock price grows with deCateOriALuatUnlock: 1 taken prices level 4 at 60 and 3
		// taken at 120.
		fs.SetInt("deCateOriALuatUnlock", unlocksTaken);
		Levels();
		Program.Tap("butLevel4");
		Host.Frames(60);
		Assert.True(Program.Confirm());
		Host.Frame();
		return GameObject.FindWithTag("Player").GetComponent<shop>();
	}

	[Fact]
	public void TheMenuShopSellsAndClosesWithoutAHud()
	{
		// 90 gold is 30 short of the 120 unlock; the Force Field for 30 leaves 60, incetinitor for
		// 60 leaves 0, and the next Force Field level asks 50 more.
		inventory.Venit(90);
		shop s = MenuShop(3);
		Assert.True(s.isOpen() && Drawn("You need 30 more GoldBalls!"));
		Click("iconOffensive");
		Click("UPGRADE");
		PreviewLabs.PlayerPrefs.Load();
		Assert.Equal(1, fs.GetInt("campForta"));
		Assert.Equal(60, inventory.CatiBani());
		Click("iconSpecials");
		Click("UPGRADE", 2);
		Assert.Equal(1, fs.GetInt("incetinitor"));
		Assert.Equal(0, inventory.CatiBani());
		Click("iconOffensive");
		Click("UPGRADE");
		Host.Frame();
		Assert.True(Drawn("You need 50 more GoldBalls!"));
		// With no HUD, closing the shop returns to the unlock dialog, still at 120.
		Click("iconButClose");
		Assert.False(s.isOpen());
		Assert.Contains("Unlock For 120 Gold Balls?", myUtilMgr.lines.Last());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void APaidPackChargesAPendingMenuUnlockOnceAndBuysTheChosenPaint()
	{
		// 50 gold is 10 short of the 60 unlock; after the pack the unlock is charged once, leaving
		// 120, the count goes to 2 and level 4 loads.
		inventory.Venit(50);
		MenuShop(1).ShpCumpara("com.adv.fbl.smallpackgb");
		Host.Frame();
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(120, inventory.CatiBani());
		Assert.Equal(2, fs.GetInt("deCateOriALuatUnlock"));

		// Gold is brought to 5 whatever the level before left, so the 10-gold paint is short;
		// after the pack and the confirm, 95 remains.
		inventory.Venit(5 - inventory.CatiBani());
		GameObject p = Play(3);
		Click("textButLab");
		Click("iconPaint");
		Click("BUY");
		p.GetComponent<shop>().ShpCumpara("com.adv.fbl.smallpackgb");
		Assert.True(Program.Confirm());
		Assert.Equal(1, fs.GetInt("cumparatVopsea0"));
		Assert.Equal(95, inventory.CatiBani());
		Click("iconOffensive");
		// The pending product was the paint, so the Force Field stays unbought.
		Assert.Equal(0, fs.GetInt("campForta"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StoreCallbackForAnUnknownOrUnpaidItemCreditsNothing()
	{
		GameObject p = Play(3);
		// Neither an unknown product nor a cancelled pack credits gold or writes primaCumparatura,
		// which keeps its -1 default.
		p.GetComponent<shop>().ShpCumpara("com.adv.fbl.nothing");
		p.GetComponent<shop>().ShpRenunta("com.adv.fbl.smallpackgb");
		Assert.Equal(0, inventory.CatiBani());
		Assert.Equal(-1, fs.GetInt("primaCumparatura", -1));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PaintJobCostsTenGoldAndApplyPaintsTheBall()
	{
		inventory.Venit(15);
		GameObject p = Play(3);
		Click("textButLab");
		Click("iconPaint");
		// 15 gold covers the 10-gold camouflage and leaves 5; APPLY then sets the ball's texture
		// to vopsea0 and closes the shop.
		Assert.True(Drawn("Camouflage") && Drawn(" 10"));
		Click("BUY");
		Assert.Equal(1, fs.GetInt("cumparatVopsea0"));
		Assert.Equal(5, inventory.CatiBani());
		Host.Frame();
		Click("APPLY");
		Assert.Equal("vopsea0", p.renderer.material.mainTexture.name);
		Assert.False(p.GetComponent<shop>().isOpen());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PaintBoughtInTheMenuShopPaintsTheBall()
	{
		inventory.Venit(10);
		shop s = MenuShop(3);
		// In the menu shop the paint tab is reached through its label, and APPLY paints the Player
		// object's renderer.
		Click("P A I N T!");
		Click("BUY");
		Host.Frame();
		Click("APPLY");
		Assert.Equal("vopsea0", s.renderer.material.mainTexture.name);
		Assert.False(s.isOpen());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BlogButtonGivesItsGiftOnce()
	{
		Play(3);
		Click("textButLab");
		Click("iconGoldBalls");
		// Clicking the blog's +10 twice opens the blog both times but adds the 10-gold gift only
		// once.
		for (int i = 0; i < 2; i++) Click("+10", 2);
		Assert.Equal(10, inventory.CatiBani());
		Assert.Equal(2, myUtilMgr.lines.Count(l => l.Contains("[open] blog")));
		Assert.Equal(1, myUtilMgr.lines.Count(l => l.Contains("You've received a gift of 10 GoldBalls!")));
		Assert.Empty(Host.errors);
	}
}
