/*
 * Registers named objects in a Spring.NET fluent context: a resource manager drawing on two named
 * providers, a resx provider with one resource file and assembly, and a localization helper built
 * on that manager.
 */
using Dalnetix.Core;
using Dalnetix.Resources;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config;

public partial class SpringFluentConfig
{
  public static void Init_Resources(AbstractApplicationContext ctx)
  {
    // Providers are resolved by name, database provider first, then the resx one.
    ctx.RegisterNamed<ResourceManager>("EfResourceManager")
       .BindProperty(x => x.Providers)
       .To(Def.List(Def.Reference<IResourceProvider>("ResourceDBProvider"), Def.Reference<IResourceProvider>("LResxResourceProvider")));

    ctx.RegisterNamed<ListResxResourceProvider>("LResxResourceProvider")
      .BindProperty(x => x.ResourceFiles)
      .ToList(Def.Value("PRIVONOR.Eforms.SR"))
       .BindProperty(x => x.Assemblies)
      .ToList(Def.Value("PRIVONOR.Eforms"))
      ;

    // The manager is passed as the first constructor argument.
    ctx.RegisterNamed<Dalnetix.StateMachine.Helper.LocalizationHelper>("LocalizationHelper")
      .BindConstructorArg<ResourceManager>(0)
      .ToRegistered("EfResourceManager");
  }
}
