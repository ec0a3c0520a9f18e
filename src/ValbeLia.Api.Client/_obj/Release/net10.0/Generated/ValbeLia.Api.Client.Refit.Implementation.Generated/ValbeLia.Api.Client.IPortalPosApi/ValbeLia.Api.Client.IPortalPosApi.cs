/*
 * Implements the POS interface with one method. It POSTs a serialized PosOdemeBaslatIstekDto to
 * /pos/odeme/3d-baslat and deserializes the reply to PosOdeme3dBaslatYanitDto. The request is
 * built in place from the stored HttpClient and settings, in the same order of steps as the portal
 * client. Two constructors, one taking a request builder and one taking settings, back the two
 * registered factories.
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

        /// <inheritdoc cref = "ValbeLia.Api.Client.IPortalPosApi" />
        [global::System.CodeDom.Compiler.GeneratedCode("InterfaceStubGeneratorV3", "13.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [RefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude = true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        sealed class ValbeLiaApiClientIPortalPosApi : ValbeLia.Api.Client.IPortalPosApi
        {

            /// <inheritdoc />
            public System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Set only by the builder constructor. The method below never reads it.
            /// </summary>
            readonly IRequestBuilder _requestBuilder;

            readonly RefitSettings _settings;
            /// <summary>
            /// The builder must not be null, because its Settings are read immediately.
            /// </summary>
            public ValbeLiaApiClientIPortalPosApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                _requestBuilder = requestBuilder;
                _settings = requestBuilder.Settings;
            }

            /// <summary>
            /// Stores the settings directly and leaves _requestBuilder null. The only method reads
            /// just Client and _settings, so it works the same whichever constructor built the
            /// instance.
            /// </summary>
            public ValbeLiaApiClientIPortalPosApi(System.Net.Http.HttpClient client, RefitSettings settings)
            {
                Client = client;
                _settings = settings;
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.PosOdeme3dBaslatYanitDto> Odeme3dBaslatAsync(global::ValbeLia.Api.Client.Dtos.PosOdemeBaslatIstekDto istek, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A fixed path with no placeholders, sent as a POST.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("POST"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/pos/odeme/3d-baslat", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                // CreateBodyContent gets the inverse of Buffered, and SendAsync below gets
                // Buffered itself.
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.PosOdemeBaslatIstekDto>(____genSettings, istek, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalPosApi));
                // Flags false, true, Buffered, as for the other POSTs that return a DTO.
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.PosOdeme3dBaslatYanitDto, global::ValbeLia.Api.Client.Dtos.PosOdeme3dBaslatYanitDto>(Client, _, ____genSettings, false, true, ____genSettings.Buffered, ct);
            }
        }
    }
}
