using UnityEngine;
using ValnoNor.Base;

namespace ValnoNor.Common.Sharing {
	/// <summary>
	/// The end screen's share panel: each call hands the picture (as PNG) and the text to the
	/// device's sharing service for one channel.
	/// </summary>
	public class SB_ShareComponent : SB_Base {

		public void SendEmailWithImage( string subject, string body, string[] recipients, Texture2D texture ) {
			Share( "email", body, texture, subject, recipients );
		}

		public void ShareImageOnFB( string message, Texture2D texture ) {
			Share( "facebook", message, texture );
		}

		public void ShareImageOnTwitter( string message, Texture2D texture ) {
			Share( "twitter", message, texture );
		}

		public void ShareImageOnWhatsApp( string message, Texture2D texture ) {
			Share( "whatsapp", message, texture );
		}

		public void ShareImageOnInstagram( string message, Texture2D texture ) {
			Share( "instagram", message, texture );
		}

		public void ShareImageOnSkype( string message, Texture2D texture ) {
			Share( "skype", message, texture );
		}

		public void ShareImageOnPinterest( string message, Texture2D texture ) {
			Share( "pinterest", message, texture );
		}

		public void ShareImageUsingShareSheet( string message, Texture2D texture ) {
			Share( "sharesheet", message, texture );
		}

		/// <summary>
		/// A missing texture shares the text alone.
		/// </summary>
		private void Share( string channel, string text, Texture2D texture, string subject = null, string[] recipients = null ) {
			log( "Share on " + channel );
			byte[] png = texture != null ? texture.EncodeToPNG() : null;
			VoxelBusters.NativePlugins.Sharing.ShareImage( channel, text, png, subject, recipients );
		}
	}
}
