/*
 * Wraps a list of City entries under the name "cities".
 */
using System.Collections.Generic;

namespace Belbetix.WinMoSquare.Entities
{
	public class Cities
	{
		public List<City> cities { get; set; }
	}
}
