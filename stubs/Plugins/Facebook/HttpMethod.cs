// Stand-in for the Facebook SDK's Graph API request methods.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
	}
}
