/*
 * Puts a main camera at the origin and a station camera 10 m along x with a 30 degree field of
 * view, moves the main camera to the station and counts OnCameraReady. The handler is removed in
 * finally because the event is static and would keep firing in later tests.
 */
using Host;
using UnityEngine;
using Xunit;

/// CameraHelper.MoveTo, which the post office's station travel rests on: both transitions end with OnCameraReady.
public class CameraHelperTests
{
	[Fact]
	public void MovesDirectlyOrGraduallyAndRefusesASecondMoveMeanwhile()
	{
		Player player = new Player();
		Camera main = SceneKit.MainCamera(Vector3.zero, Vector3.forward);
		Camera station = SceneKit.Object("Station", null, new Vector3(10f, 0f, 0f)).AddComponent<Camera>();
		station.fieldOfView = 30f;
		int ready = 0;
		CameraHelper.CameraManagerDelegate onReady = () => ready++;
		CameraHelper.OnCameraReady += onReady;
		try
		{
			CameraHelper.MoveTo(main, station, TransitionType.Gradually, 1f);
			// Issued while the gradual move is running, this move is refused with a warning and
			// neither restarts nor ends the first move.
			CameraHelper.MoveTo(main, main, TransitionType.None);
			player.Wait(0.5f);
			Assert.InRange(main.transform.position.x, 2f, 8f);
			Assert.Equal(0, ready);
			player.Wait(0.6f);
			Assert.Equal(1, ready);
			Assert.Equal(10f, main.transform.position.x, 2);
			Assert.Equal(30f, main.fieldOfView, 2);
			Assert.Contains(Engine.Lines, l => l.EndsWith("warning: SceneStepManager is already processing a camera"));

			station.transform.position = new Vector3(0f, 5f, 0f);
			// A None transition completes on the next frame, snapping to the station's new height
			// of 5 and raising the second ready.
			CameraHelper.MoveTo(main, station, TransitionType.None);
			player.Frame();
			Assert.Equal(2, ready);
			Assert.Equal(5f, main.transform.position.y, 3);
		}
		finally
		{
			CameraHelper.OnCameraReady -= onReady;
		}
	}
}
