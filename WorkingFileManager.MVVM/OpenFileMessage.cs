/*
 * Open-file message; its parameters field stays null unless the sender sets it.
 */
using GalaSoft.MvvmLight.Messaging;


namespace WorkingFileManager.MVVM
{
	public class OpenFileMessage : MessageBase
	{
		public OpenFileMessageParameters ofdparams;
	}
}
