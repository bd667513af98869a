/// <summary>
/// A contract for an animator that reads input and runs its animation as two separate calls.
/// </summary>
public interface ILevelFinishAnimator{

	void ProcessInput();
	void Animate();
}
