/*
 * Implements the portal interface as a class that turns each call into one HTTP request sent
 * through the HttpClient it was given. A module initializer registers a factory for the class with
 * RestService. Most methods build the HttpRequestMessage in place, in this order: a fixed verb and
 * path; path placeholders filled by the settings' UrlParameterFormatter; a serialized body where
 * one is sent; the HTTP version and policy; the configured request options; and finally a send
 * through GeneratedRequestRunner. The remaining methods instead box their arguments and pass them
 * to a function the request builder looks up by method name and parameter types. The only state is
 * read-only after construction: the client, the builder and the settings read from it.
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

        /// <summary>
        /// The runtime runs a module initializer once, before any other code in the module is
        /// reached, so the factory is registered before any caller can ask RestService for the
        /// interface. The DynamicDependency attribute tells the trimmer to keep every member of
        /// Generated.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(Generated))]
        internal static void Initialize() {
            // The static lambda captures nothing. RestService passes it the HttpClient and request
            // builder, which is exactly the pair the class's only constructor takes. Only this
            // builder-based factory is registered for this interface, unlike the two factories
            // registered for the POS and Yazma interfaces.
            RestService.RegisterGeneratedFactory<ValbeLia.Api.Client.IPortalApi>(static (client, requestBuilder) => new ValbeLiaApiClientIPortalApi(client, requestBuilder));
            return;
        }
        [global::System.CodeDom.Compiler.GeneratedCode("InterfaceStubGeneratorV3", "13.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [RefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude = true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        sealed class ValbeLiaApiClientIPortalApi : ValbeLia.Api.Client.IPortalApi
        {
            /// <summary>
            /// Attribute provider passed to UrlParameterFormatter.Format for the uuid placeholder.
            /// Its type-to-attributes dictionary is empty, so the formatter gets no parameter
            /// attributes from it. Every placeholder of every method has its own provider, even
            /// where two look alike, as with the guid and id pairs below.
            /// </summary>
            static readonly GeneratedParameterAttributeProvider ______uuidAttributeProvider = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            /// <summary>
            /// Parameter type list given to BuildRestResultFuncForMethod with the method name, so
            /// the builder can find the matching interface method. This one matches
            /// GetHareketlerAsync: string, bool?, string, CancellationToken. Both order and
            /// nullability must match the interface signature, or the lookup targets a different
            /// method or none.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(string), typeof(bool?), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <summary>
            /// Matches GetHareketDetaySatirlariAsync: string kod, int evrakTip, int sira, string
            /// seri, string srmrk, then the token. The two ints and the two strings sit at fixed
            /// positions here and in the argument array.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(int), typeof(int), typeof(string), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <summary>
            /// Matches GetFaturaSatirlariAsync (string, CancellationToken). ______typeParameters3
            /// holds the same two types for GetUrunFiyatimAsync, but as a separate array.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <summary>
            /// Matches GetStokHareketlerimAsync. The second type is int?, not int, so a null limit
            /// is a valid argument.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(string), typeof(int?), typeof(global::System.Threading.CancellationToken) };
            static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <summary>
            /// Provider for the seri placeholder of the tekliflerim kalemler path; the next field
            /// serves its sira placeholder.
            /// </summary>
            static readonly GeneratedParameterAttributeProvider ______seriAttributeProvider = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            static readonly GeneratedParameterAttributeProvider ______siraAttributeProvider = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            /// <summary>
            /// Matches GetMakbuzPdfAsync: int, string, int, CancellationToken.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(int), typeof(string), typeof(int), typeof(global::System.Threading.CancellationToken) };
            /// <summary>
            /// Provider for the guid placeholder in the faturalar pdf path; the next field serves
            /// the same placeholder in the orijinal path.
            /// </summary>
            static readonly GeneratedParameterAttributeProvider ______guidAttributeProvider = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            static readonly GeneratedParameterAttributeProvider ______guidAttributeProvider0 = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            /// <summary>
            /// Providers for the onEk placeholder of the pos bin path and for the orderId
            /// placeholder of the payment status path.
            /// </summary>
            static readonly GeneratedParameterAttributeProvider ______onEkAttributeProvider = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            static readonly GeneratedParameterAttributeProvider ______orderIdAttributeProvider = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            /// <summary>
            /// Matches GetPosKartlarimAsync: int, int, string. ______typeParameters6 differs only
            /// in its first type, string instead of int, matching GetPosMakbuzPdfAsync.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters5 = new global::System.Type[] { typeof(int), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken) };
            static readonly global::System.Type[] ______typeParameters6 = new global::System.Type[] { typeof(string), typeof(int), typeof(string), typeof(global::System.Threading.CancellationToken) };
            /// <summary>
            /// Providers for the id placeholder, which is formatted as a long: this one serves the
            /// feedback detail GET and the next one serves the message POST.
            /// </summary>
            static readonly GeneratedParameterAttributeProvider ______idAttributeProvider = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            static readonly GeneratedParameterAttributeProvider ______idAttributeProvider0 = new GeneratedParameterAttributeProvider(new global::System.Collections.Generic.Dictionary<global::System.Type, object[]>());
            /// <summary>
            /// Every request goes out through this client. BuildRelativeUri also receives it
            /// together with each path and the UrlResolution setting.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Read only by the methods that delegate to BuildRestResultFuncForMethod. The inline
            /// methods use just Client and _settings.
            /// </summary>
            readonly IRequestBuilder _requestBuilder;

            /// <summary>
            /// Read from the builder once, in the constructor. Each method copies the reference to
            /// a local first, so a single call reads the same settings object throughout.
            /// </summary>
            readonly RefitSettings _settings;
            /// <summary>
            /// requestBuilder cannot be null, because its Settings are read right here; a null
            /// builder fails at construction rather than on a later call.
            /// </summary>
            public ValbeLiaApiClientIPortalApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                _requestBuilder = requestBuilder;
                _settings = requestBuilder.Settings;

            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.MusteriCariDto>> GetCarilerimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // The path literal has no placeholders, so it goes straight to BuildRelativeUri
                // without passing through BuildRequestPath.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/carilerim", ____genSettings.UrlResolution));
                // Version and VersionPolicy are copied from the settings onto every request, so
                // changing them in RefitSettings affects every call made through this instance.
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                // Options configured in the settings are attached once the message is otherwise
                // complete, with the interface type passed along.
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                // The body is deserialized to List<MusteriCariDto>; both type arguments are that
                // same type. The flags false, true, false recur in every inline GET that returns a
                // DTO. Where a body is sent, the last flag follows Buffered instead.
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.MusteriCariDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.MusteriCariDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.GrHesapDto>> GetGrHesaplarimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/gr-hesaplarim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                // Same shape as the call above, at a different path and element type.
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.GrHesapDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.GrHesapDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::System.Net.Http.HttpResponseMessage> GetLogomAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // The template has no placeholders, and the response is returned as it arrives
                // rather than deserialized.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/logom", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                // The result is the raw HttpResponseMessage. The second flag is false in every
                // inline method whose result type is HttpResponseMessage, and true in those that
                // return a DTO.
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Net.Http.HttpResponseMessage, global::System.Net.Http.HttpResponseMessage>(Client, _, ____genSettings, false, false, false, ct);
            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.TaslakFaturaDto>> GetTaslakFaturalarimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // The list path here is also the prefix of the pdf route in the next method.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/gelen-taslak-faturalarim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.TaslakFaturaDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.TaslakFaturaDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::System.Net.Http.HttpResponseMessage> GetTaslakFaturaPdfAsync(string uuid, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // BuildRequestPath replaces each (start, end) span of the template with its
                // formatted value. In /musteri/gelen-taslak-faturalarim/{uuid}/pdf, the text
                // {uuid} begins at index 34 and ends just before 40, so (34, 40) covers exactly
                // those six characters. Editing the literal means recomputing these offsets.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/musteri/gelen-taslak-faturalarim/{uuid}/pdf", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((34, 40), _settings.UrlParameterFormatter.Format(uuid, ______uuidAttributeProvider, typeof(string))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                // Like the logo call, this returns the HttpResponseMessage itself, with all three
                // flags false.
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Net.Http.HttpResponseMessage, global::System.Net.Http.HttpResponseMessage>(Client, _, ____genSettings, false, false, false, ct);
            }

            /// <inheritdoc />
            public async Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.HareketDto>> GetHareketlerAsync(string kod, bool? bekleyenIrsaliyeler, string srmrk, global::System.Threading.CancellationToken ct)
            {
                // The arguments are boxed in declaration order with the token last, and the
                // builder's function reads them by position. A null bekleyenIrsaliyeler becomes a
                // null element, since bool? boxes to null.
                var arguments = new object[] { kod, bekleyenIrsaliyeler, srmrk, ct };
                // If no builder is present, this throws InvalidOperationException before any
                // lookup. The function is looked up again on every call; this class keeps no cache
                // of it.
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetHareketlerAsync", ______typeParameters);
                // The function returns object, which is cast to the interface's Task type; a
                // mismatch throws InvalidCastException. ConfigureAwait(false) keeps the
                // continuation off the caller's synchronization context.
                return await ((global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.HareketDto>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public async Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.HareketDto>> GetHareketDetaySatirlariAsync(string kod, int evrakTip, int sira, string seri, string srmrk, global::System.Threading.CancellationToken ct)
            {
                // There are six elements, in the same order as ______typeParameters0. Swapping the
                // two ints, evrakTip and sira, would compile but send each value in the other's
                // place.
                var arguments = new object[] { kod, evrakTip, sira, seri, srmrk, ct };
                // Lookup by name plus the six-type list; the name string must match the interface
                // method's name exactly.
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetHareketDetaySatirlariAsync", ______typeParameters0);
                return await ((global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.HareketDto>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public async Task<global::ValbeLia.Api.Client.Dtos.FaturaSatirlarResponseDto> GetFaturaSatirlariAsync(string guid, global::System.Threading.CancellationToken ct)
            {
                var arguments = new object[] { guid, ct };
                // Uses ______typeParameters1, although ______typeParameters3 holds equal types;
                // each method is tied to its own array.
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetFaturaSatirlariAsync", ______typeParameters1);
                // The result is a single FaturaSatirlarResponseDto, not a list, so the cast names
                // that type.
                return await ((global::System.Threading.Tasks.Task<global::ValbeLia.Api.Client.Dtos.FaturaSatirlarResponseDto>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.BekleyenSiparisDto>> GetBekleyenSiparislerimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // GET of the pending list; the cancel POST further down targets this path with
                // /iptal added.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/bekleyen-siparislerim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.BekleyenSiparisDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.BekleyenSiparisDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.FirmaBilgisiDto> GetFirmaBilgilerimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // The PUT in GuncelleFirmaBilgilerimAsync uses this same path, and both calls
                // return FirmaBilgisiDto.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/firma-bilgilerim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.FirmaBilgisiDto, global::ValbeLia.Api.Client.Dtos.FirmaBilgisiDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public async Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.StokHareketDto>> GetStokHareketlerimAsync(string stokKod, int? limit, global::System.Threading.CancellationToken ct)
            {
                // limit is int?, so passing null leaves a null element in the array for the
                // builder to handle.
                var arguments = new object[] { stokKod, limit, ct };
                // Uses the type list whose second entry is int?; declaring it as int would not
                // match this method.
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetStokHareketlerimAsync", ______typeParameters2);
                return await ((global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.StokHareketDto>>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.UrunListeDto> GetUrunlerimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // Returns one UrunListeDto rather than a list; the next method returns the same
                // type from the /surum sub-path.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/urunlerim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.UrunListeDto, global::ValbeLia.Api.Client.Dtos.UrunListeDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.UrunListeDto> GetUrunKatalogSurumuAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // Same result type as the product list, fetched from the /surum sub-path; all
                // request steps are identical apart from the path.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/urunlerim/surum", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.UrunListeDto, global::ValbeLia.Api.Client.Dtos.UrunListeDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public async Task<global::ValbeLia.Api.Client.Dtos.UrunFiyatDto> GetUrunFiyatimAsync(string stokKod, global::System.Threading.CancellationToken ct)
            {
                // One string argument plus the token, matched against ______typeParameters3.
                var arguments = new object[] { stokKod, ct };
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetUrunFiyatimAsync", ______typeParameters3);
                return await ((global::System.Threading.Tasks.Task<global::ValbeLia.Api.Client.Dtos.UrunFiyatDto>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.TeklifDto>> GetTekliflerimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // GET of the offer list. The items call below nests seri and sira under this same
                // prefix.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/tekliflerim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.TeklifDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.TeklifDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.TeklifKalemlerDto> GetTeklifKalemlerimAsync(string seri, int sira, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // There are two placeholders. In /musteri/tekliflerim/{seri}/{sira}/kalemler,
                // {seri} spans 21 to 27 and {sira} spans 28 to 34, with the slash at 27 between
                // them. sira is an int and is formatted with typeof(int), so the formatter decides
                // its text form.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/musteri/tekliflerim/{seri}/{sira}/kalemler", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((21, 27), _settings.UrlParameterFormatter.Format(seri, ______seriAttributeProvider, typeof(string))), ((28, 34), _settings.UrlParameterFormatter.Format(sira, ______siraAttributeProvider, typeof(int))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.TeklifKalemlerDto, global::ValbeLia.Api.Client.Dtos.TeklifKalemlerDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public async Task<global::System.Net.Http.HttpResponseMessage> GetMakbuzPdfAsync(int evrakTip, string seri, int sira, global::System.Threading.CancellationToken ct)
            {
                // Although this returns an HttpResponseMessage like the inline pdf calls, it goes
                // through the builder, with its arguments boxed as int, string, int.
                var arguments = new object[] { evrakTip, seri, sira, ct };
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetMakbuzPdfAsync", ______typeParameters4);
                return await ((global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.KatalogDto>> GetKataloglarAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // This path is outside the /musteri prefix and has no placeholders.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/kataloglar", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.KatalogDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.KatalogDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::System.Net.Http.HttpResponseMessage> GetFaturaPdfAsync(string guid, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // In /faturalar/{guid}/pdf, the prefix /faturalar/ is 11 characters, so {guid}
                // spans 11 to 17.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/faturalar/{guid}/pdf", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((11, 17), _settings.UrlParameterFormatter.Format(guid, ______guidAttributeProvider, typeof(string))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Net.Http.HttpResponseMessage, global::System.Net.Http.HttpResponseMessage>(Client, _, ____genSettings, false, false, false, ct);
            }

            /// <inheritdoc />
            public Task<global::System.Net.Http.HttpResponseMessage> GetFaturaOrijinalAsync(string guid, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // Same template shape and offsets as the pdf call, but with its own provider,
                // ______guidAttributeProvider0.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/faturalar/{guid}/orijinal", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((11, 17), _settings.UrlParameterFormatter.Format(guid, ______guidAttributeProvider0, typeof(string))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Net.Http.HttpResponseMessage, global::System.Net.Http.HttpResponseMessage>(Client, _, ____genSettings, false, false, false, ct);
            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.PosBankaDto>> GetPosBankalarAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A fixed path under /pos, deserialized to a list of PosBankaDto.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/pos/bankalar", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.PosBankaDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.PosBankaDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.PosBinSonucDto> GetPosBinAsync(string onEk, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // In /pos/bin/{onEk}, the prefix is 9 characters and {onEk} is 6, so the span is 9
                // to 15.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/pos/bin/{onEk}", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((9, 15), _settings.UrlParameterFormatter.Format(onEk, ______onEkAttributeProvider, typeof(string))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.PosBinSonucDto, global::ValbeLia.Api.Client.Dtos.PosBinSonucDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.PosOdemeDurumSorguDto> GetPosOdemeDurumAsync(string orderId, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // {orderId} is nine characters long and starts after the 17-character
                // /pos/odeme/durum/, so the span is 17 to 26.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/pos/odeme/durum/{orderId}", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((17, 26), _settings.UrlParameterFormatter.Format(orderId, ______orderIdAttributeProvider, typeof(string))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.PosOdemeDurumSorguDto, global::ValbeLia.Api.Client.Dtos.PosOdemeDurumSorguDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public async Task<global::ValbeLia.Api.Client.Dtos.MusteriKartOdemeListeDto> GetPosKartlarimAsync(int sayfa, int sayfaBoyut, string tip, global::System.Threading.CancellationToken ct)
            {
                // The paging values and tip are boxed in order sayfa, sayfaBoyut, tip, matching
                // ______typeParameters5.
                var arguments = new object[] { sayfa, sayfaBoyut, tip, ct };
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetPosKartlarimAsync", ______typeParameters5);
                return await ((global::System.Threading.Tasks.Task<global::ValbeLia.Api.Client.Dtos.MusteriKartOdemeListeDto>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public async Task<global::System.Net.Http.HttpResponseMessage> GetPosMakbuzPdfAsync(string cariKod, int sira, string seri, global::System.Threading.CancellationToken ct)
            {
                // The order is cariKod, sira, seri, which is not the seri-before-sira order used
                // by the offer items route.
                var arguments = new object[] { cariKod, sira, seri, ct };
                var func = (_requestBuilder ?? throw new global::System.InvalidOperationException("This generated Refit method requires a request builder.")).BuildRestResultFuncForMethod("GetPosMakbuzPdfAsync", ______typeParameters6);
                return await ((global::System.Threading.Tasks.Task<global::System.Net.Http.HttpResponseMessage>)func(Client, arguments)).ConfigureAwait(false);
            }

            /// <inheritdoc />
            public Task<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.GeriBildirimOzetDto>> GetGeriBildirimlerimAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A GET on /geri-bildirim; GeriBildirimOlusturAsync POSTs to this same path.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/geri-bildirim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.GeriBildirimOzetDto>, global::System.Collections.Generic.List<global::ValbeLia.Api.Client.Dtos.GeriBildirimOzetDto>>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.GeriBildirimOkunmamisDto> GetGeriBildirimOkunmamisAsync(global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A fixed sub-path returning a single GeriBildirimOkunmamisDto.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/geri-bildirim/okunmamis", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.GeriBildirimOkunmamisDto, global::ValbeLia.Api.Client.Dtos.GeriBildirimOkunmamisDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.GeriBildirimDetayDto> GetGeriBildirimDetayAsync(long id, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // In /geri-bildirim/{id}, the prefix is 15 characters and {id} is 4, so the span
                // is 15 to 19. id is a long and is formatted with typeof(long).
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("GET"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/geri-bildirim/{id}", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((15, 19), _settings.UrlParameterFormatter.Format(id, ______idAttributeProvider, typeof(long))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.GeriBildirimDetayDto, global::ValbeLia.Api.Client.Dtos.GeriBildirimDetayDto>(Client, _, ____genSettings, false, true, false, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.LoginResponseDto> LoginAsync(global::ValbeLia.Api.Client.Dtos.LoginRequestDto request, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // The first POST in the interface. Unlike the GETs, it carries a serialized body.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("POST"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/login", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                // The body is serialized from request using the default serialization method. The
                // last argument is the inverse of Buffered, and SendAsync below gets Buffered
                // itself, so both ends of the call follow the same setting.
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.LoginRequestDto>(____genSettings, request, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                // The third flag here is Buffered, not the constant false used by the GETs; the
                // first two flags match the DTO GETs.
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.LoginResponseDto, global::ValbeLia.Api.Client.Dtos.LoginResponseDto>(Client, _, ____genSettings, false, true, ____genSettings.Buffered, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.SiparisIptalYanitDto> BekleyenSiparisKalemiIptalAsync(global::ValbeLia.Api.Client.Dtos.SiparisIptalIstekDto istek, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A POST to the cancel sub-path of the pending list, returning a
                // SiparisIptalYanitDto.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("POST"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/bekleyen-siparislerim/iptal", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                // istek is serialized the same way as the login body.
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.SiparisIptalIstekDto>(____genSettings, istek, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.SiparisIptalYanitDto, global::ValbeLia.Api.Client.Dtos.SiparisIptalYanitDto>(Client, _, ____genSettings, false, true, ____genSettings.Buffered, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.GeriBildirimOlusturYanitDto> GeriBildirimOlusturAsync(global::ValbeLia.Api.Client.Dtos.GeriBildirimOlusturIstekDto istek, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // Same path as the feedback list GET, but a POST with a body, answered by
                // GeriBildirimOlusturYanitDto.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("POST"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/geri-bildirim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.GeriBildirimOlusturIstekDto>(____genSettings, istek, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.GeriBildirimOlusturYanitDto, global::ValbeLia.Api.Client.Dtos.GeriBildirimOlusturYanitDto>(Client, _, ____genSettings, false, true, ____genSettings.Buffered, ct);
            }

            /// <inheritdoc />
            public Task GeriBildirimMesajEkleAsync(long id, global::ValbeLia.Api.Client.Dtos.GeriBildirimMesajIstekDto istek, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // Combines a route placeholder, with span 15 to 19 as in the detail call and its
                // own provider, with a request body.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("POST"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, global::Refit.GeneratedRequestRunner.BuildRequestPath(@"/geri-bildirim/{id}/mesaj", ____genSettings.AllowUnmatchedRouteParameters, new ((int, int), string)[] { ((15, 19), _settings.UrlParameterFormatter.Format(id, ______idAttributeProvider0, typeof(long))) }), ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.GeriBildirimMesajIstekDto>(____genSettings, istek, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                // SendVoidAsync reads no result; the returned Task completes without a value. Only
                // Buffered is passed, with none of the three flags used by SendAsync.
                return Refit.GeneratedRequestRunner.SendVoidAsync(Client, _, ____genSettings, ____genSettings.Buffered, ct);
            }

            /// <inheritdoc />
            public Task CokmeRaporuGonderAsync(global::ValbeLia.Api.Client.Dtos.CokmeRaporuIstek istek, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A POST under /istemci. It is the only request here that sets its own headers.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("POST"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/istemci/cokme", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.CokmeRaporuIstek>(____genSettings, istek, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                // Two fixed headers, with the same literal values on every call. They are set on
                // this request after the body and before the configured options are added, and
                // never on the shared client.
                global::Refit.GeneratedRequestRunner.SetHeader(_, "X-App-Version", "99.0.0");
                global::Refit.GeneratedRequestRunner.SetHeader(_, "X-App-Id", "valbelia");
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                return Refit.GeneratedRequestRunner.SendVoidAsync(Client, _, ____genSettings, ____genSettings.Buffered, ct);
            }

            /// <inheritdoc />
            public Task<global::ValbeLia.Api.Client.Dtos.FirmaBilgisiDto> GuncelleFirmaBilgilerimAsync(global::ValbeLia.Api.Client.Dtos.FirmaBilgisiGuncelleDto request, global::System.Threading.CancellationToken ct)
            {
                var ____genSettings = _settings;
                // A PUT on the same path as the firm details GET, sending a
                // FirmaBilgisiGuncelleDto.
                var _ = new global::System.Net.Http.HttpRequestMessage(new global::System.Net.Http.HttpMethod("PUT"), global::Refit.GeneratedRequestRunner.BuildRelativeUri(Client, @"/musteri/firma-bilgilerim", ____genSettings.UrlResolution));
                _.Version = ____genSettings.Version;
                _.VersionPolicy = ____genSettings.VersionPolicy;
                _.Content = Refit.GeneratedRequestRunner.CreateBodyContent<global::ValbeLia.Api.Client.Dtos.FirmaBilgisiGuncelleDto>(____genSettings, request, Refit.BodySerializationMethod.Default, !____genSettings.Buffered);
                global::Refit.GeneratedRequestRunner.AddConfiguredRequestOptions(_, ____genSettings, typeof(ValbeLia.Api.Client.IPortalApi));
                // The response is deserialized to FirmaBilgisiDto, the same type the GET returns.
                return Refit.GeneratedRequestRunner.SendAsync<global::ValbeLia.Api.Client.Dtos.FirmaBilgisiDto, global::ValbeLia.Api.Client.Dtos.FirmaBilgisiDto>(Client, _, ____genSettings, false, true, ____genSettings.Buffered, ct);
            }
        }
    }
}
