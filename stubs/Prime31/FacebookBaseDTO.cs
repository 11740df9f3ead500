// Stands in for Prime31's FacebookBaseDTO: the base class of the Facebook result objects.
namespace Prime31
{
	public class FacebookBaseDTO
	{
	}
}
