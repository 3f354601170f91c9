/*
 * Tests the CheeseSmash game by reaching its private fields and methods through reflection and
 * advancing it one frame at a time. Field reads a private field of the shared game by name. A test
 * moves the ball by setting its body's position, runs a frame, and checks the flags and offsets
 * that the game's update left behind.
 */
using System.Collections.Generic;
using System.Reflection;
using CheeseSmash;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

// One game (OpenAL does not start twice in a process) runs a frame at a time under the display .ci/run provides;
// each test begins at the game's own reset, and a flick is put into TouchPanel's gesture queue.
public class CheeseSmashTests
{
	static readonly CheeseSmashGame game = new CheeseSmashGame();

	public CheeseSmashTests()
	{
		game.RunOneFrame();
		// RunOneFrame comes first so the game is initialized before resetBall runs. Calling
		// resetBall puts the ball back to its aiming state, whatever the previous test left.
		typeof(CheeseSmashGame).GetMethod("resetBall", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
	}

	static T Field<T>(string name) => (T)typeof(CheeseSmashGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

	static Body Ball => Field<Body>("ballBody");

	static void Flick()
	{
		// Putting the sample straight into the state's private queue makes the next frame's update
		// read it as if the user had flicked with a delta of (600, -300).
		var gestures = typeof(TouchPanelState).GetField("GestureList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TouchPanel.GetState(game.Window));
		((Queue<GestureSample>)gestures).Enqueue(new GestureSample(GestureType.Flick, System.TimeSpan.Zero, Vector2.Zero, Vector2.Zero, new Vector2(600, -300), Vector2.Zero));
		game.RunOneFrame();
	}

	[Fact]
	public void FlickThrowsTheBall()
	{
		Flick();
		Assert.False(Field<bool>("aimingShot"));
		Assert.Equal(400, Ball.LinearVelocity.X, 1);
		Assert.True(Ball.Position.X > 40 && Ball.Position.Y < 400);
	}

	[Fact]
	public void ViewScrollsWhenTheBallNearsTheRightEdge()
	{
		Flick();
		Ball.Position = new Vector2(760, 100);
		game.RunOneFrame();
		Assert.InRange(Field<float>("xOffset"), -50, -40);
	}

	[Fact]
	public void BallBelowTheScreenResetsTheShot()
	{
		Flick();
		Ball.Position = new Vector2(300, 490);
		game.RunOneFrame();
		Assert.True(Field<bool>("aimingShot") && Ball.IsStatic);
		Assert.Equal(new Vector2(40, 400), Ball.Position);
	}

	[Fact]
	public void BangPlaysOnHittingTheTargetOncePerShotButNotTheShelf()
	{
		Flick();
		// This spot is on the shelf, which must not set the sound flag, unlike the target hit that
		// follows.
		Ball.Position = new Vector2(450, 380);
		game.RunOneFrame();
		Assert.False(Field<bool>("ballSoundActive"));
		Ball.Position = Field<Body>("targetBody").Position;
		game.RunOneFrame();
		Assert.True(Field<bool>("ballSoundActive"));
		// Dropping the ball below the screen resets the shot, which clears the flag so the next
		// shot can play the bang again.
		Ball.Position = new Vector2(300, 490);
		game.RunOneFrame();
		Assert.False(Field<bool>("ballSoundActive"));
	}
}
