/*
 * Maps a DashBoardProvider value to the matching preferences store or data provider. For
 * preferences, an unknown value falls back to the XML store. For data providers, it falls back to
 * Census. A combination without an implementation throws NotImplementedException at creation time.
 */
namespace MqDashBoard
{
	public class DashBoardFactory
	{
		public static IDashBoardPreferences CreateDashBoardPreferences(DashBoardProvider dashBoardProvider)
		{
			switch(dashBoardProvider)
			{
				case DashBoardProvider.Census:
					return new DashBoardPreferencesCensus();
				case DashBoardProvider.SQL:
					throw new System.NotImplementedException();
				case DashBoardProvider.XML:
					return new DashBoardPreferencesXML();
				default:
					return new DashBoardPreferencesXML();
			}
		}

		public static IDashBoardDataProvider CreateDashBoardDataProvider(DashBoardProvider dashBoardProvider)
		{
			switch(dashBoardProvider)
			{
				case DashBoardProvider.Census:
					return new DashBoardDataProviderCensus();
				case DashBoardProvider.SQL:
					return new DashBoardDataProviderSQL();
				case DashBoardProvider.XML:
					throw new System.NotImplementedException();
				default:
					return new DashBoardDataProviderCensus();
			}
		}
	}
}
