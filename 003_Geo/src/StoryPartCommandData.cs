/*
 * Holds one story command read as strings: a command name and up to eight arguments, all empty by
 * default. GetCommand turns the name into a StoryPartCommand on first call and caches the result.
 * A name that fails to parse becomes Invalid, and later calls return the cached value.
 */
using UnityEngine;

/// <summary>
/// StoryPartの命令を格納
/// </summary>
public class StoryPartCommandData {
	private StoryPartCommand command = StoryPartCommand.NonInitialized;

	public StoryPartCommandData() {
		Command			= string.Empty;
		Argument_1		= string.Empty;
		Argument_2		= string.Empty;
		Argument_3		= string.Empty;
		Argument_4		= string.Empty;
		Argument_5		= string.Empty;
		Argument_6		= string.Empty;
		Argument_7		= string.Empty;
		Argument_8		= string.Empty;
	}

	/// <summary>
	/// The getter is private, so outside code reads the command only through GetCommand.
	/// </summary>
	public string Command	{ private get; set; }
	public string Argument_1{ get; set; }
	public string Argument_2{ get; set; }
	public string Argument_3{ get; set; }
	public string Argument_4{ get; set; }
	public string Argument_5{ get; set; }
	public string Argument_6{ get; set; }
	public string Argument_7{ get; set; }
	public string Argument_8{ get; set; }

	public StoryPartCommand GetCommand() {
		// The parse runs only while the cache is unset, so changing Command after the first
		// GetCommand call has no effect.
		if( command == StoryPartCommand.NonInitialized ) {
			try {
				// Enum.Parse is case-sensitive by default and throws on empty or unknown names.
				// Any such failure is caught and cached as Invalid.
				command = (StoryPartCommand)System.Enum.Parse( typeof( StoryPartCommand ) , this.Command );
			}
			catch( System.Exception ) {
				command = StoryPartCommand.Invalid;
			}
		}
		return command;
	}
}
