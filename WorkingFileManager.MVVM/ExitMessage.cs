/*
 * Messenger payload for exit; its parameter object is created with each message.
 */
using GalaSoft.MvvmLight.Messaging;

namespace WorkingFileManager.MVVM
{
	public class ExitMessage : MessageBase
	{
		public ExitMessageParameters exitParams = new ExitMessageParameters();
	}
}
