/*
 * Carries one CountryCode string through a plain field-backed property, with no checks.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.Templates
{
  public class TemplateProcessingInfoVO
  {

    private string countryCode;

    public string CountryCode
    {
      get { return countryCode; }
      set { countryCode = value; }
    }


  }
}
