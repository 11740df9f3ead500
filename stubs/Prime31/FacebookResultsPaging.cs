// Stands in for Prime31's FacebookResultsPaging: the paging part of a Facebook result page.
namespace Prime31
{
	public class FacebookResultsPaging
	{
	}
}
