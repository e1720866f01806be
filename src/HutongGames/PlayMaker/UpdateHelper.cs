/*
 * Static SetDirty hook for an Fsm. Its body is empty, so calls have no effect.
 */
namespace HutongGames.PlayMaker
{
public class UpdateHelper
{
	public static void SetDirty(Fsm fsm)
	{
		
	}
	
	
}
}
