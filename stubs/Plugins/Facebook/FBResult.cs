// Stand-in for the Facebook SDK's answer to a request: the body as JSON text, or an error text.
namespace Facebook
{
	public class FBResult
	{
		public string Text { get; private set; }
		public string Error { get; private set; }

		internal FBResult(string text, string error)
		{
			Text = text;
			Error = error;
		}
	}
}
