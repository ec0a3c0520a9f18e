/*
 * Registers two RestService factories for the Yazma interface when the module loads, one from an
 * HttpClient with a request builder and one from an HttpClient with settings alone. Each factory
 * maps onto the matching constructor of the class.
 */
namespace Refit.Implementation {
    using System.Net.Http;
    using System.Text.Json;
    using ValbeLia.Api.Client;
    using ValbeLia.Api.Client.Dtos;
    using Refit;
    using global::System.Runtime.CompilerServices;
    using global::System.Diagnostics.CodeAnalysis;

    [global::System.CodeDom.Compiler.GeneratedCode("InterfaceStubGeneratorV3", "13.0.0.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [RefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude = true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    static partial class Generated
    {

        /// <summary>
        /// Runs once before any other code in the module is reached. DynamicDependency keeps
        /// Generated's members from being trimmed.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(Generated))]
        internal static void InitializeValbeLiaApiClientIPortalYazmaApi() {
            // Factory for when RestService supplies a request builder; the class reads its
            // settings from it.
            RestService.RegisterGeneratedFactory<ValbeLia.Api.Client.IPortalYazmaApi>(static (client, requestBuilder) => new ValbeLiaApiClientIPortalYazmaApi(client, requestBuilder));
            // Factory for when only RefitSettings are supplied; the instance is built without any
            // request builder.
            RestService.RegisterGeneratedSettingsFactory<ValbeLia.Api.Client.IPortalYazmaApi>(static (client, settings) => new ValbeLiaApiClientIPortalYazmaApi(client, settings));
            return;
        }
    }
}
