/*
 * Holds whether a captcha is needed, together with its token and image URL; the public constructor
 * marks none needed, while the private one sets all three values.
 */
namespace libjingleCSharp.Source.XMPP
{
	public class CaptchaChallenge
	{
		public CaptchaChallenge() 
    { 
			captcha_needed_ = false;
    }

		private CaptchaChallenge(string token, string url) 
    { 
			captcha_needed_ = true;
			captcha_token_ = token;
			captcha_image_url_ = url;
    }

		private bool captcha_needed() { return captcha_needed_; }
		private string captcha_token() { return captcha_token_; }
		private string captcha_image_url() { return captcha_image_url_; }

		private bool captcha_needed_;
		private string captcha_token_;
		private string captcha_image_url_;

	}
}
