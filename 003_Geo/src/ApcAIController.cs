/*
 * Declares an empty class whose constructor does nothing and which holds no state.
 */
using ActionControl;

public class ApcAIController
{
	public ApcAIController()
	{
	}
}
