/*
 * Holds an empty class whose only member is a parameterless constructor.
 */
namespace BelviTro
{
	public class GetScheduleXml
	{
		public GetScheduleXml()
		{
		}

	}
}
