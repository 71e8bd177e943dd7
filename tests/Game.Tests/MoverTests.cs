// Movers (job 34): each placed next to the Player of a level scene built by the example, with the
// fields a level designer sets, then driven by frames and the messages the level sends it.
using UnityEngine;
using Xunit;

public class MoverTests : GameTest
{
	// A new object of this size at pos with these engine parts.
	internal static GameObject Obj(string name, Vector3 pos, float size, params System.Type[] parts)
	{
		GameObject g = new GameObject(name, parts);
		g.transform.position = pos;
		g.transform.localScale = Vector3.one * size;
		return g;
	}

	// A trigger zone of this size at pos.
	internal static GameObject Zone(string name, Vector3 pos, float size)
	{
		GameObject g = Obj(name, pos, size, typeof(Collider));
		g.GetComponent<Collider>().isTrigger = true;
		return g;
	}


	/// <summary>
	/// The message shows both vectors when the distance reaches tol.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float tol = 0.05f) { Assert.True((want - got).magnitude < tol, want + " != " + got); }

	[Fact]
	public void LinearMoversTravelTheirOffsetWaitAndComeBack()
	{
		Play();
		// Moving 2 units at speed 2 takes one second. After 62 frames the platform must be at x -3
		// with one arrival sound played. It then waits 0.5 s (20 frames hold it in place), comes
		// back to x -5 and plays a second sound.
		GameObject g = Obj("platforma", new Vector3(-5, 0, 0), 1, typeof(AudioSource));
		g.transform.rotation = Quaternion.Euler(0, 90, 0);
		motorLiniar m = Scenes.Add<motorLiniar>(g);
		m.deltaDestinatie = new Vector3(0, 0, -2); m.Viteza = 2; m.TimpStationare = 0.5f; m.sfxDestination = new AudioClip();
		GameObject r = Obj("cutie", new Vector3(-5, 0, 4), 1, typeof(Rigidbody));
		motorLiniar2 m2 = Scenes.Add<motorLiniar2>(r);
		// This mover does not start on awake, so the box stays put until OnTrigger. It then rises
		// to between 1.6 and 1.8 of its 2-unit offset within 60 frames.
		m2.deltaPos = new Vector3(0, 2, 0); m2.startOnAwake = false; m2.rb = r.rigidbody;
		sinus s = Scenes.Add<sinus>(Obj("val", new Vector3(-5, 0, 8), 1));
		// With amplitude 2 and frequency pi, the measured rise and fall over 120 frames must span
		// 4 / pi, about 1.27, and end back at the starting height.
		s.axa = Vector3.up; s.frecventa = Mathf.PI; s.amplitudine = 2;
		GameObject parent = Obj("sanie", new Vector3(-8, 0, 0), 1), child = Obj("animat", new Vector3(-8, 0, 0), 1);
		child.transform.parent = parent.transform;
		Scenes.Add<translateParent>(child);
		Host.Frames(62);
		Near(new Vector3(-3, 0, 0), g.transform.position, 0.08f);
		Assert.Equal(new[] { m.sfxDestination }, g.GetComponent<AudioSource>().played);
		Host.Frames(20);
		Near(new Vector3(-3, 0, 0), g.transform.position, 0.08f);
		Assert.True(Until(() => g.transform.position == new Vector3(-5, 0, 0), 70));
		Assert.Equal(2, g.GetComponent<AudioSource>().played.Count);
		Assert.Equal(new Vector3(-5, 0, 4), r.transform.position);
		r.SendMessage("OnTrigger");
		Host.Frames(60);
		Assert.InRange(r.transform.position.y, 1.6f, 1.8f);
		// One frame after the child is moved, its local offset must be passed on to the parent and
		// reset to zero.
		child.transform.localPosition = new Vector3(0, 0, 1);
		Host.Frame();
		Near(new Vector3(-8, 0, 1), parent.transform.position);
		Assert.Equal(Vector3.zero, child.transform.localPosition);
		float y0 = s.transform.position.y, low = y0, high = y0;
		for (int i = 0; i < 120; i++) { Host.Frame(); low = Mathf.Min(low, s.transform.position.y); high = Mathf.Max(high, s.transform.position.y); }
		Assert.Equal(4 / Mathf.PI, high - low, 1);
		Assert.Equal(y0, s.transform.position.y, 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SpinningMoversTurnAtTheirSpeedSwingAndKeepTheirLockedAxes()
	{
		Play();
		GameObject g = Obj("roata", new Vector3(-5, 0, 0), 1, typeof(AudioSource));
		motorCircularSimplu m = Scenes.Add<motorCircularSimplu>(g);
		// A speed of 90 means 90 degrees of turn over 60 frames.
		m.Viteza = 90;
		GameObject p = Obj("pendul", new Vector3(-5, 0, 4), 1, typeof(AudioSource));
		motorPendular pd = Scenes.Add<motorPendular>(p);
		pd.Viteza = 90; pd.maxAngle = 30; pd.AxaCalculUnghi = Vector3.up; pd.accelerate = 30; // half a degree a second more each frame
		motorCircularSimplu slow = Scenes.Add<motorCircularSimplu>(Obj("roataLenta", new Vector3(-5, 0, 12), 1, typeof(AudioSource)));
		slow.Viteza = 90; slow.accelerate = 30;
		GameObject l = Obj("plutitor", new Vector3(-5, 0, 8), 1, typeof(Rigidbody));
		l.rigidbody.angularVelocity = new Vector3(2, 3, 1);
		lockRot lr = Scenes.Add<lockRot>(l);
		lr.lockRotX = lr.lockRotZ = true;
		Host.Frames(60);
		Assert.True(g.GetComponent<AudioSource>().isPlaying && p.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(90, Turned(g.transform, 60), 1);
		float low = 0, high = 0;
		// Angles are taken as signed values, so a swing of plus or minus 30 shows as a low near
		// -30 and a high near 30, within 3 degrees.
		for (int i = 0; i < 150; i++) { Host.Frame(); float a = Angle(p.transform.localEulerAngles.y); low = Mathf.Min(low, a); high = Mathf.Max(high, a); }
		Assert.InRange(low, -33, -29);
		Assert.InRange(high, 29, 33);
		// OnTurbo raises the turn to 315 degrees per 60 frames and the sound pitch to 1.5.
		// OnSlowDown brings the turn back to 90.
		g.SendMessage("OnTurbo");
		Host.Frames(120);
		Assert.Equal(315, Turned(g.transform, 60), 1);
		Assert.Equal(1.5f, g.GetComponent<AudioSource>().pitch);
		g.SendMessage("OnSlowDown");
		Host.Frames(60);
		Assert.Equal(90, Turned(g.transform, 60), 1);
		// The locked X and Z rotations must stay at zero while the body still turns about Y.
		Vector3 e = l.transform.eulerAngles;
		Assert.True(Mathf.Abs(Angle(e.x)) < 0.01f && Mathf.Abs(Angle(e.z)) < 0.01f && e.y > 10, e.ToString());
		Assert.Equal(90, Turned(slow.transform, 60), 1);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TorqueMoversSpinTheirBodies()
	{
		Play();
		motorCircular st = Scenes.Add<motorCircular>(Obj("tamburStang", new Vector3(-5, 0, 0), 1, typeof(Rigidbody)));
		motorCircular dr = Scenes.Add<motorCircular>(Obj("tamburDrept", new Vector3(-7, 0, 0), 1, typeof(Rigidbody)));
		usaTambur u = Scenes.Add<usaTambur>(Obj("usaTambur", new Vector3(-6, 0, 0), 1));
		u.tamburStang = st; u.tamburDrept = dr;
		motorCircular held = Scenes.Add<motorCircular>(Obj("tamburBlocat", new Vector3(-9, 0, 0), 1, typeof(Rigidbody)));
		held.rigidbody.isKinematic = true; // blocked until the end
		st.rigidbody.mass = dr.rigidbody.mass = held.rigidbody.mass = 20;
		robotPunteH r = Scenes.Add<robotPunteH>(Obj("robot", new Vector3(-6, 0, 6), 1));
		r.roataStanga = Obj("roataStanga", new Vector3(-6.5f, 0, 6), 0.5f, typeof(Rigidbody)).rigidbody;
		r.roataDreapta = Obj("roataDreapta", new Vector3(-5.5f, 0, 6), 0.5f, typeof(Rigidbody)).rigidbody;
		robotPunteH r2 = Scenes.Add<robotPunteH>(Obj("robotMergand", new Vector3(-9, 0, 6), 1)); // one already going at its speed
		r2.roataStanga = Obj("roataStanga2", new Vector3(-9.5f, 0, 6), 0.5f, typeof(Rigidbody)).rigidbody;
		r2.roataDreapta = Obj("roataDreapta2", new Vector3(-8.5f, 0, 6), 0.5f, typeof(Rigidbody)).rigidbody;
		Host.Frames(120);
		// Both drums must spin at 0.5 about Y in opposite directions. Iesire swaps those
		// directions and turns the camera to face the door.
		Assert.Equal(0.5f, st.rigidbody.angularVelocity.y, 1);
		Assert.Equal(-0.5f, dr.rigidbody.angularVelocity.y, 1);
		u.Iesire();
		Host.Frames(70);
		Transform cam = Camera.main.transform;
		Assert.True(Vector3.Dot(cam.forward, (u.transform.position - cam.position).normalized) > 0.999f);
		Host.Frames(120);
		Assert.Equal(-0.5f, st.rigidbody.angularVelocity.y, 1);
		Assert.Equal(0.5f, dr.rigidbody.angularVelocity.y, 1);
		Assert.Equal(Vector3.zero, r.roataStanga.angularVelocity);
		// r2 is carried forward at 0.1 units a second for seven seconds and keeps its wheels
		// nearly still. Meanwhile r, which stands still, turns both wheels at the same rate above
		// 1, and that rate falls by more than 0.5 over the next five seconds.
		for (int i = 0; i < 60 * 7; i++) { r2.transform.position += Vector3.forward * 0.1f / 60; Host.Frame(); }
		float w = r.roataStanga.angularVelocity.y;
		Assert.True(w > 1 && r.roataDreapta.angularVelocity.y == w, w.ToString());
		Assert.InRange(r2.roataStanga.angularVelocity.y, -0.05f, 0.05f);
		Host.Frames(60 * 5);
		Assert.True(r.roataStanga.angularVelocity.y < w - 0.5f);
		// The blocked drum only gets its spin of 1 once it stops being kinematic.
		held.rigidbody.isKinematic = false;
		Host.Frames(120);
		Assert.Equal(1, held.rigidbody.angularVelocity.y, 1);
		Assert.Empty(Host.errors);
	}

	// A lift button: a body that, pushed into its trigger, is held in and sends action to the lift.
	static butonCuRevenire Button(string name, Vector3 pos, GameObject lift, string action)
	{
		GameObject g = Obj(name, pos, 0.5f, typeof(Rigidbody), typeof(Collider));
		g.tag = "buton";
		butonCuRevenire b = Scenes.Add<butonCuRevenire>(g);
		b.autoDepress = false;
		Trigger t = Scenes.Add<Trigger>(Zone(name + "Trigger", pos + new Vector3(0, 0, 0.52f), 0.5f));
		t.sensibleTag = "buton";
		t.enterSignals.RegisterReceiver(lift, action, 0, null);
		return b;
	}

	[Fact]
	public void LiftGoesAFloorUpOrDownWhenItsButtonIsPushedAndReleasesTheButton()
	{
		GameObject p = Play();
		GameObject g = Obj("lift", new Vector3(-6, 0, 0), 2, typeof(AudioSource));
		lift l = Scenes.Add<lift>(g);
		l.deltaYEtaj = 2; l.maxEtaj = 2; l.sfxDestination = new AudioClip { name = "ding" };
		butonCuRevenire up = Button("butUp", new Vector3(-4, 0, 0), g, "LevelUp"), down = Button("butDown", new Vector3(-4, 0, 3), g, "LevelDown");
		l.butUp = up.gameObject; l.butDown = down.gameObject;
		Host.Frame();
		// The ball starts 1 unit in front of the up button and rolls into it. When the button goes
		// in, the ball and the button must both stop dead, and the button must stay in while the
		// lift starts rising.
		p.transform.position = new Vector3(-4, 0, -1);
		p.rigidbody.velocity = new Vector3(0, 0, 1); // the ball rolls into the button and pushes it in
		Assert.True(Until(() => up.isPressed, 40));
		Assert.Equal(Vector3.zero, p.rigidbody.velocity);
		Assert.Equal(Vector3.zero, up.rigidbody.velocity);
		Vector3 pressed = up.transform.position;
		Host.Frames(10);
		Assert.True(up.transform.position == pressed && g.transform.position.y > 0.1f);
		// After this extra LevelUp, the lift must end between y 1.92 and y 2, one floor up. Only
		// then is the button let go, with a single ding. The button must be back at rest within 90
		// frames.
		g.SendMessage("LevelUp");
		Assert.True(Until(() => !up.isPressed, 150));
		Assert.InRange(g.transform.position.y, 1.92f, 2);
		Assert.Equal(new[] { l.sfxDestination }, g.GetComponent<AudioSource>().played);
		Host.Frames(90);
		Near(new Vector3(-4, 0, 0), up.transform.position, 0.01f);
		// The down button is pushed in directly. The lift goes down, and the test waits for the
		// second ding before sending LevelDown again, which must leave the lift just above y 0.
		down.rigidbody.velocity = new Vector3(0, 0, 1);
		Host.Frames(60);
		Assert.True(down.isPressed && g.transform.position.y < 1.5f);
		Assert.True(Until(() => g.GetComponent<AudioSource>().played.Count == 2, 240));
		g.SendMessage("LevelDown");
		Host.Frames(10);
		Assert.True(down.isPressed && g.transform.position.y > 0 && g.transform.position.y < 0.08f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SequencerStartsAndStopsItsMotorsInTurn()
	{
		Play();
		GameObject[] m = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			motorLiniar ml = Scenes.Add<motorLiniar>(m[i] = Obj("piston" + i, new Vector3(-5 - 2 * i, 0, 0), 1));
			// The pistons do not start on their own, so only the sequencer's OnStart and OnStop
			// messages move them.
			ml.deltaDestinatie = new Vector3(0, -9, 0); ml.Viteza = 1; ml.startOnAwake = false;
		}
		sequencer sq = Scenes.Add<sequencer>(Obj("sequencer", new Vector3(-5, 0, 4), 1));
		sq.objects = m; sq.actionOn = "OnStart"; sq.actionOff = "OnStop"; sq.pingPong = true;
		string order = "";
		for (int k = 0; k < 330; k++)
		{
			float[] y = System.Array.ConvertAll(m, o => o.transform.position.y);
			Host.Frame();
			string moved = "";
			// Records which pistons rose during this frame. A set is only added when it differs
			// from the end of the record, and frames where nothing moves add nothing, because
			// every string ends with "". With ping-pong the pistons must run 0, 1, 2, then back
			// through 1 and 0, then 1 again.
			for (int i = 0; i < 3; i++) if (m[i].transform.position.y > y[i]) moved += i;
			if (!order.EndsWith(moved)) order += moved;
		}
		Assert.Equal("012101", order);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void DollyPullsTowardsTheVisibleBallAndTheVacuumTubePushesIt()
	{
		GameObject p = Play();
		Rigidbody near = Scenes.Add<dollyPlayer>(Obj("dolly", new Vector3(1.2f, 0.5f, 0), 0.5f, typeof(Rigidbody))).rigidbody;
		Rigidbody high = Scenes.Add<dollyPlayer>(Obj("dollySus", new Vector3(0.5f, 1, 0), 0.5f, typeof(Rigidbody))).rigidbody;
		// With the ball invisible, the low dolly stays still for 20 frames and is then pulled
		// toward the ball along -x, with no vertical speed. The higher dolly never moves.
		p.GetComponent<invizibilitate>().Apply();
		Host.Frames(20);
		Assert.Equal(Vector3.zero, near.velocity);
		Host.Frames(100);
		Assert.True(near.velocity.x < -0.05f && near.velocity.y == 0);
		Assert.Equal(Vector3.zero, high.velocity);
		GameObject tube = Zone("tubVid", new Vector3(0, 0.5f, -3), 2);
		tube.transform.rotation = Quaternion.Euler(0, 90, 0);
		tubVidForta f = Scenes.Add<tubVidForta>(tube);
		// The tube is turned 90 degrees about Y and its force is applied in its own frame, so the
		// push of 6 on local z acts on world x. The ball reaches 3 on x in 31 frames, and the bomb
		// tagged BombaMagnetica is not pushed.
		f.forta = new Vector3(0, 0, 6); f.relToSelf = true;
		GameObject bomb = Obj("bombaMagnetica", new Vector3(0, 0.5f, -3.8f), 0.5f, typeof(Rigidbody), typeof(Collider));
		bomb.tag = "BombaMagnetica";
		p.transform.position = new Vector3(0, 0.5f, -3);
		Host.Frames(31);
		Assert.Equal(3, p.rigidbody.velocity.x, 1);
		Assert.Equal(Vector3.zero, bomb.rigidbody.velocity);
		// RequireReceiver makes the call an error if nothing handles doEnable. Once the tube is
		// disabled, the ball's velocity must stay the same for 10 frames.
		tube.SendMessage("doEnable", false, SendMessageOptions.RequireReceiver);
		Vector3 v = p.rigidbody.velocity;
		Host.Frames(10);
		Assert.Equal(v, p.rigidbody.velocity);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StopHoldsALinearMotorStartResumesItAndOneShotMakesOneTrip()
	{
		Play();
		GameObject g = Obj("usa", new Vector3(-5, 0, 0), 1);
		motorLiniar m = Scenes.Add<motorLiniar>(g);
		m.deltaDestinatie = new Vector3(0, -1, 0); m.Viteza = 2; m.TimpStationare = 0.2f; m.OneShot = true; m.translateRelToSelf = false;
		// Fifteen frames at speed 2 take the door more than 0.4 units down. OnStop must then hold
		// it exactly at that height, and OnStart must let it finish the trip and come back.
		Host.Frames(15);
		g.SendMessage("OnStop");
		float y = g.transform.position.y;
		Host.Frames(30);
		Assert.True(y < -0.4f && g.transform.position.y == y);
		g.SendMessage("OnStart");
		Assert.True(Until(() => g.transform.position.y < -0.93f, 30));
		Assert.True(Until(() => g.transform.position == new Vector3(-5, 0, 0), 60));
		// As a one-shot mover, the door stays home after its trip until OnTrigger starts another
		// one.
		Host.Frames(60);
		Assert.Equal(new Vector3(-5, 0, 0), g.transform.position);
		g.SendMessage("OnTrigger");
		Host.Frames(15);
		Assert.True(g.transform.position.y < -0.4f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WaypointsHideAndThePathGivesTheNextCircularOrPingPongAndTheClosest()
	{
		GameObject p = Play();
		Transform[] pts = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			// The waypoints are placed 6, 3 and 0 units to the player's x side, so waypoint 2 is
			// the one at the player.
			GameObject w = Obj("waypoint" + i, p.transform.position + new Vector3(6 - 3 * i, 0, 0), 0.2f, typeof(Renderer));
			Scenes.Add<waypoint>(w);
			pts[i] = w.transform;
		}
		waypointPath path = Scenes.Add<waypointPath>(Obj("path", new Vector3(-5, 0, 0), 1));
		path.Waypoints = pts;
		Host.Frame();
		Assert.All(pts, t => Assert.False(t.renderer.enabled));
		// Asks the path for its next waypoint n times and joins their indices into a string.
		string Next(int n)
		{
			string s = "";
			for (int i = 0; i < n; i++) s += System.Array.IndexOf(pts, path.GetNextWaypoint(path.transform));
			return s;
		}
		// A circular path wraps from 0 to 1 to 2 and back to 0. With isCircular off and the index
		// reset to -1, the path turns around at each end. Once the closest waypoint, 2, has been
		// returned, the next one is 1.
		Assert.Equal("01201", Next(5));
		path.isCircular = false;
		path.currentWaypoint = -1;
		Assert.Equal("0121012", Next(7));
		Assert.Same(pts[2], path.GetClosestWaypoint(p.transform));
		Assert.Equal("1", Next(1));
		Assert.Empty(Host.errors);
	}

	/// <summary>
	/// Maps an angle from 0 to 360 onto -180 to 180, so 350 becomes -10.
	/// </summary>
	static float Angle(float a) { return a > 180 ? a - 360 : a; }

	// Degrees t turns about the vertical in n frames.
	static float Turned(Transform t, int n)
	{
		float sum = 0;
		// The change in each frame is wrapped into the 0 to 360 range before it is signed. A step
		// from 350 to 10 therefore counts as 20 degrees, not -340.
		for (int i = 0; i < n; i++) { float y = t.eulerAngles.y; Host.Frame(); sum += Angle((t.eulerAngles.y - y + 360) % 360); }
		return sum;
	}
}
