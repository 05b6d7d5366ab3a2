namespace WebClient.Mobile.Config
{
	public partial class SpringFluentConfig
	{
	}
}
