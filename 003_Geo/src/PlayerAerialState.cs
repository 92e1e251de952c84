/// <summary>
/// Counts jumps, air steps and air shots made since the last reset and reports whether one more of
/// each is allowed. The jump cap is 1 normally and 2 after SetMaxJumpCountBurst, while steps and
/// shots are capped at 1. ResetCount clears only the counters and keeps the jump cap; AllReset also
/// returns the cap to normal.
/// </summary>
public class PlayerAerialState {

	public enum JumpType {
		First,
		Secont
	}





	public int JumpCount {
		get;
		private set;
	}

	public bool EnableJump {
		get { return JumpCount < max_count; }
	}

	public JumpType CurrentJumpType {
		// Reports Secont only at exactly 2 jumps, so a count of 0, 1 or 3 reads as First.
		get { return JumpCount == 2 ? JumpType.Secont : JumpType.First;}
	}





	public int AirStepCount {
		get;
		private set;
	}

	public bool EnableAirStep {
		get { return AirStepCount < MAX_AIR_STEP; }
	}




	public int AirShotCount {
		get;
		private set;
	}

	public bool EnableAirShot {
		get { return AirShotCount < MAX_AIR_SHOT; }
	}



	private int max_count = MAX_JUMP_COUNT_NORMAL;

	private const int MAX_JUMP_COUNT_NORMAL = 1;
	private const int MAX_JUMP_COUNT_BURST = 2;
	private const int MAX_AIR_STEP = 1;
	private const int MAX_AIR_SHOT = 1;


	public PlayerAerialState() {

		AllReset();

	}

	public void SetMaxJumpCountNormal() {
		max_count = MAX_JUMP_COUNT_NORMAL;
	}

	public void SetMaxJumpCountBurst() {
		max_count = MAX_JUMP_COUNT_BURST;
	}

	public void IncreaseJumpCount() {
		++JumpCount;
	}

	public void IncreaseAirStep() {
		++AirStepCount;
	}

	public void IncreaseAirShot() {
		++AirShotCount;
	}

	public void ResetCount() {

		JumpCount = 0;
		AirStepCount = 0;
		AirShotCount = 0;

	}

	public void AllReset() {

		JumpCount = 0;
		max_count = MAX_JUMP_COUNT_NORMAL;

		AirStepCount = 0;

		AirShotCount = 0;
	}

}
