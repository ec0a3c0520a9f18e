/*
 * Implements the Yazma interface with one method. It POSTs a serialized SiparisOlusturIstekDto to
 * /musteri/siparislerim and deserializes the reply to SiparisOlusturYanitDto. The request is built
 * in place from the stored HttpClient and settings, with the version, policy and configured
 * options applied before sending. Two constructors, one taking a request builder and one taking
 * settings, back the two registered factories.
 */
namespace Refit.Implementation {
    using System;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading.Tasks;
    using ValbeLia.Api.Client;
    using ValbeLia.Api.Client.Dtos;
    using Refit;

    [global::System.CodeDom.Compiler.GeneratedCode("InterfaceStubGeneratorV3", "13.0.0.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [RefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude = true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    static partial class Generated
    {

        /// <inheritdoc cref = "ValbeLia.Api.Client.IPortalYazmaApi" />
        [global::System.CodeDom.Compiler.GeneratedCode("InterfaceStubGeneratorV3", "13.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [RefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude = true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        sealed class ValbeLiaApiClientIPortalYazmaApi : ValbeLia.Api.Client.IPortalYazmaApi
        {

            /// <inheritdoc />
            public System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Set only by the builder constructor. The method below uses only Client and
            /// _settings.
            /// </summary>
            readonly IRequestBuilder _requestBuilder;

            readonly RefitSettings _settings;
            /// <summary>
            /// The builder cannot be null, because its Settings are read right away.
            /// </summary>
            public ValbeLiaApiClientIPortalYazmaApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                _requestBuilder = requestBuilder;
                _settings = requestBuilder.Settings;
            }

            /// <summary>
            /// Keeps the given settings and leaves _requestBuilder null, which the single method
            /// here does not need.
            /// </summary>
            public ValbeLiaApiClientIPortalYazmaApi(System.Net.Http.HttpClient client, RefitSettings settings)
            {
                Client = client;
                _settings = settings;
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.SiparisOlusturYanitDto> SiparisOlusturAsync(global::ValbeLia.Api.Client.Dtos.SiparisOlusturIstekDto istek, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A POST to a fixed path; no route values are formatted.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("POST"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/siparislerim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                // The request body comes from istek. Its streaming flag is the inverse of
                // Buffered, matching the Buffered value passed to SendAsync.
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.SiparisOlusturIstekDto>(____genSettings, istek, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalYazmaApi));
                // The result is deserialized to SiparisOlusturYanitDto, with flags false, true,
                // Buffered.
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.SiparisOlusturYanitDto, global::ValbeLia.Api.Client.Dtos.SiparisOlusturYanitDto>(Client, _, ____genSettings, false, true, ____genSettings.Buffered, ct);
            }
        }
    }
}
