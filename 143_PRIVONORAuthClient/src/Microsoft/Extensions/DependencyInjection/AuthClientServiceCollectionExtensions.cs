/*
 * Binds the PRIVONORAuth configuration section to options and registers three typed HTTP clients,
 * each taking its base address from the bound AuthorityUri and each wrapped in the standard
 * resilience handler.
 */
using System.Net.Http.Headers;
using PRIVONOR.Auth.Client;
using Microsoft.Extensions.Configuration;

namespace Microsoft.Extensions.DependencyInjection;

public static class AuthClientServiceCollectionExtensions
{
    public static IServiceCollection AddPRIVONORAuthClients(this IServiceCollection services, IConfiguration configuration)
    {
        // Each client's configure lambda below reads this binding when it creates a client, and
        // AuthorityUri always ends with a slash, so relative paths like connect/permissions
        // resolve under the Authority path.
        services.AddOptions<AuthClientOptions>().Bind(configuration.GetSection(AuthClientOptions.Section));

        services.AddHttpClient<IAuthRegistryClient, AuthRegistryClient>(static (sp, c) =>
            c.BaseAddress = sp.GetRequiredService<Microsoft.Extensions.Options.IOptions<AuthClientOptions>>().Value.AuthorityUri)
            .AddStandardResilienceHandler();

        services.AddHttpClient<IPermissionsClient, PermissionsClient>(static (sp, c) =>
            c.BaseAddress = sp.GetRequiredService<Microsoft.Extensions.Options.IOptions<AuthClientOptions>>().Value.AuthorityUri)
            .AddStandardResilienceHandler();

        services.AddHttpClient<IDirectoryClient, DirectoryClient>(static (sp, c) =>
            c.BaseAddress = sp.GetRequiredService<Microsoft.Extensions.Options.IOptions<AuthClientOptions>>().Value.AuthorityUri)
            .AddStandardResilienceHandler();

        return services;
    }
}
