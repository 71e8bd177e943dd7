// Level objects (jobs 32-33): each placed next to the Player of a level scene built by the example,
// with the components and public fields a level designer sets, and reached by rolling the ball.
using System;
using UnityEngine;
using Xunit;

public abstract class LevelObjectTest : GameTest
{
	/// <summary>
	/// The Player ball of the scene that Start loaded; Roll and Boom read it, so each test calls
	/// Start before either.
	/// </summary>
	protected GameObject p;

	// Starts level scene n as a player does; p is the Player ball.
	protected void Start(int n) { p = Play(n); }

	// An object of this size at pos: a sphere collider (a trigger or solid), a body if asked, a renderer
	// at full fade, a sound and a "particles" child.
	protected static GameObject Put(string name, Vector3 pos, float size, bool trigger, bool body)
	{
		GameObject g = new GameObject(name);
		g.transform.position = pos;
		g.transform.localScale = Vector3.one * size;
		if (body) Scenes.Add<Rigidbody>(g);
		Scenes.Add<Collider>(g).isTrigger = trigger;
		Scenes.Add<Renderer>(g).material.SetFloat("_Fadein", 1);
		Scenes.Add<AudioSource>(g);
		// The child hangs under g's transform, so Host.Clone and Host.DestroyNow, which walk
		// transform children, carry it along with g.
		GameObject fx = new GameObject("particles");
		fx.transform.parent = g.transform;
		Scenes.Add<ParticleSystem>(fx);
		return g;
	}

	// Sets the ball rolling toward pos at this speed.
	protected void Roll(Vector3 pos, float speed) { p.rigidbody.velocity = (pos - p.transform.position).normalized * speed; }

	// Whether an active object of this name exists (a spawned explosion, ammo...).
	protected static bool Live(string name) { foreach (GameObject o in Host.Objects) if (o.name == name && o.activeSelf) return true; return false; }

	// The scene's explosion prefab (inactive), as the Player's gadgets hold it.
	protected GameObject Boom { get { return p.GetComponent<campForta>().intentionalExplosion; } }
}

/// <summary>
/// Each test starts level scene 3, sets its objects beside the ball by hand, and ends by checking
/// that no script exception reached Host.errors.
/// </summary>
public class CollectibleTests : LevelObjectTest
{
	[Fact]
	public void GoldBallPaysOneGoldOnceAndStaysTakenAfterAReload()
	{
		Start(3);
		GameObject gold = GameObject.Find("bilaGold_l1_0");
		Roll(gold.transform.position, 4);
		Assert.True(Until(() => Drawn("+1 GOLD"), 120));
		p.rigidbody.velocity = Vector3.zero;
		Assert.True(Until(() => inventory.CatiBani() == 1, 300));
		Assert.Equal(1, fs.GetInt("bilaGold_l1_0_taken"));
		Assert.True(Until(() => !gold.renderer.enabled, 60));
		// With the ball resting on the taken gold for 200 frames, the count must stay 1, so a
		// second touch pays nothing.
		p.transform.position = gold.transform.position;
		Host.Frames(200);
		Assert.Equal(1, inventory.CatiBani());
		// Host.LoadLevel destroys every object and reruns the scene builder, so the gold found
		// next is a new object; the test expects it hidden and without a collider, while its
		// neighbour bilaGold_l1_1 stays shown.
		Host.LoadLevel(3);
		Host.Frames(2);
		gold = GameObject.Find("bilaGold_l1_0");
		Assert.False(gold.renderer.enabled || gold.GetComponent<Collider>().enabled);
		Assert.True(GameObject.Find("bilaGold_l1_1").renderer.enabled);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void XPBallsGiveTheirXPAndTheWhiteOneDriftsToTheBallWhenNearAndLevel()
	{
		Start(3);
		Scenes.Add<bilaNeagra>(Put("bilaNeagra", new Vector3(0, 0.5f, 1.5f), 0.5f, false, true));
		GameObject white = Put("bilaAlba", new Vector3(-1.2f, 0.5f, 0), 0.5f, false, true);
		Scenes.Add<bilaAlba>(white).xpAmmount = 20;
		// At y 0.6 instead of 0.5, this white ball is off the ball's level; its x is later checked
		// to still be 1.2, so it has not drifted.
		GameObject high = Put("bilaAlba", new Vector3(1.2f, 0.6f, 0), 0.5f, false, true);
		Scenes.Add<bilaAlba>(high);
		// No Roll happens before this, so the +20 XP can only come from the level white ball
		// drifting to the ball on its own.
		Assert.True(Until(() => Drawn("+20 XP"), 240));
		Assert.Equal(20, inventory.CatXP());
		Assert.Equal(1.2f, high.transform.position.x);
		Roll(new Vector3(0, 0.5f, 1.5f), 3);
		Assert.True(Until(() => Drawn("+30 XP"), 60));
		Assert.Equal(50, inventory.CatXP());
		Host.Frames(60);
		Assert.Null(GameObject.Find("bilaNeagra"));
		// Asserting false on the object checks that the white ball it took XP from has been
		// destroyed.
		Assert.False(white);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TimeBonusAddsItsSecondsAndTheLifeBallIsRemovedWhileLivesAreOff()
	{
		Start(3);
		GameObject life = Put("bilaBonusViata", new Vector3(0, 0.5f, 3), 0.5f, false, true);
		Scenes.Add<bilaBonusViata>(life);
		GameObject time = Put("bilaBonusTimp", new Vector3(0, 0.5f, 1.5f), 0.5f, false, true);
		new GameObject("payload").transform.parent = time.transform;
		Scenes.Add<bilaBonusTimp>(time).bonusQuantity = 10;
		Host.Frame();
		// After a single frame the life ball is already inactive, before the ball has touched
		// anything.
		Assert.False(life.activeSelf);
		Roll(new Vector3(0, 0.5f, 1.5f), 3);
		Assert.True(Until(() => Drawn("+10 s"), 60));
		// The timer shows 01 : 29 in the same pass as the bonus text; it is then awaited up to 01
		// : 35.
		Assert.True(Drawn("01 : 29"));
		Assert.True(Until(() => Drawn("01 : 35"), 400));
		Assert.Null(GameObject.Find("bilaBonusTimp"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GlassBreaksOnlyAboveItsHardnessAndGivesXPForTheSpeed()
	{
		Start(3);
		// Both panes are solid colliders with no body, so the rolling ball hits them instead of
		// passing through.
		GameObject slow = Put("sticla", new Vector3(0, 0.5f, 1.5f), 0.5f, false, false);
		Scenes.Add<sticla>(slow).intentionalExplosion = Boom;
		GameObject fast = Put("sticla", new Vector3(0, 0.5f, 4), 0.5f, false, false);
		Scenes.Add<sticla>(fast).intentionalExplosion = Boom;
		Roll(slow.transform.position, 4);
		// At speed 4 the ball reaches the first pane within these 40 frames, yet it must stay
		// active.
		Host.Frames(40);
		Assert.True(slow.activeSelf);
		Roll(fast.transform.position, 10);
		Assert.True(Until(() => !fast.activeSelf, 40));
		Assert.True(Until(() => Drawn("+4 XP"), 5));
		Assert.Equal(4, inventory.CatXP());
		Assert.Equal(1, fs.GetInt("geamuriSparte"));
		// The achievement line carries progress 1, matching the one broken pane counted under
		// geamuriSparte.
		Assert.True(Said("com.adv.fbl.rew_sticla0 progress 1"));
		Assert.True(Live("explozie"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void KeyIsSavedUnderItsNameAndTheTrophyOnceWithItsAchievement()
	{
		// The key's flag is saved as 1 beforehand, and one frame after the level starts it reads
		// 0, so the level clears it until the key is taken again.
		fs.SetInt("cheieRosie", 1);
		Start(3);
		GameObject key = Put("cheieRosie", new Vector3(0, 0.5f, 1.5f), 0.5f, true, false);
		Scenes.Add<motorCircularSimplu>(key);
		Scenes.Add<cheie>(key);
		GameObject cup = Put("trofeu1", new Vector3(0, 0.5f, 4), 0.5f, true, false);
		// The trophy's motor field is set to the same motorCircularSimplu component that is added
		// to cup.
		Scenes.Add<trofeu>(cup).motor = Scenes.Add<motorCircularSimplu>(cup);
		Host.Frame();
		Assert.Equal(0, fs.GetInt("cheieRosie"));
		Roll(key.transform.position, 4);
		Assert.True(Until(() => fs.GetInt("cheieRosie") == 1, 40));
		Assert.True(Until(() => !key.renderer.enabled, 60));
		Roll(cup.transform.position, 4);
		Assert.True(Until(() => fs.GetInt("trofeu1") == 1, 60));
		Assert.True(Said("[achievement] com.adv.fbl.rew_trof_trofeu1"));
		Assert.True(Until(() => Drawn("trofeu1 Diamond"), 60));
		Assert.True(Until(() => inventory.CatiBani() == 3, 300));
		Assert.False(cup);
		// A second trofeu1 is made after the first was saved; one frame later it must already be
		// destroyed, so the trophy pays only once.
		GameObject again = new GameObject("trofeu1");
		Scenes.Add<AudioSource>(again);
		Scenes.Add<trofeu>(again);
		Host.Frame();
		Assert.False(again);
		Assert.Empty(Host.errors);
	}
}
