/*
 * Walks the feedback flow against the shared portal server. It checks the unread badge, opens a
 * ticket's conversation, sends a reply, sees the badge clear, creates a new ticket and has the
 * list select it. The steps depend on order: reading ticket 102 is what clears the badge count of
 * one, and the new ticket's id comes from GeriBildirimYeniViewModel.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Geri bildirim işi: talepler, mesajlar, yanıt, yeni talep ve okunmamış rozeti (/geri-bildirim).</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class GeriBildirimTests(PortalOrtami ortam)
{
    [Fact]
    public async Task GeriBildirim_TalepAcilirYanitlanir_YeniTalepSecilir_RozetSoner()
    {
        using var sp = await ortam.GirisliServisler();
        var rozet = sp.GetRequiredService<GeriBildirimRozetViewModel>();
        await rozet.YenileAsync();
        Assert.Equal("1", rozet.RozetMetni); // 102'deki destek yanıtı okunmadı

        var vm = sp.GetRequiredService<GeriBildirimViewModel>();
        await vm.LoadCommand.ExecuteAsync(null);
        Assert.Null(vm.ErrorMessage);
        // Tickets are listed newest first.
        Assert.Equal([103L, 102L, 101L], vm.Talepler.Select(t => t.Id));
        var talep = vm.Talepler[1];
        Assert.True(talep.OkunmamisVar);

        await vm.TalepSecCommand.ExecuteAsync(talep);
        Assert.Equal("Kart ödemesinde banka sayfası geç açılıyor", vm.PanelBaslik);
        Assert.Equal("Cevaplandı", vm.PanelDurumEtiketi);
        // The balloons come in conversation order: the user's message, then the support reply.
        Assert.Equal([false, true], vm.Balonlar.Select(b => b.DestekMi));

        vm.Giris = "Tekrar denedim, sorun kalmadı.";
        await vm.GonderCommand.ExecuteAsync(null);
        Assert.Null(vm.PanelHatasi);
        Assert.Equal("Tekrar denedim, sorun kalmadı.", vm.Balonlar[^1].Icerik);
        Assert.True(vm.Balonlar[^1].BenimMi);
        // After the user replies, the ticket shows as open again.
        Assert.True(vm.PanelDurumAcik);

        await rozet.YenileAsync();
        // Opening ticket 102 marked its reply as read, so the refreshed badge is gone and the card
        // shows its default description.
        Assert.False(rozet.RozetVar);
        Assert.Equal("Öneri, şikâyet ve destek talepleri", rozet.KartAciklamasi);

        // Diyaloğun üçüncü seçeneği "Hata".
        var yeni = sp.GetRequiredService<GeriBildirimYeniViewModel>();
        yeni.KategoriIndeksi = 2;
        yeni.Metin = "Ekstre PDF'i açılmıyor";
        // After a successful send, OlusturulanId holds the id of the new ticket.
        await yeni.GonderAsync();
        Assert.Null(yeni.HataMesaji);
        var id = Assert.NotNull(yeni.OlusturulanId);

        // YeniTalepAcildiAsync reloads the list and selects the new ticket, which now sits first,
        // and shows it in the panel.
        await vm.YeniTalepAcildiAsync(id);
        Assert.Equal(id, vm.Talepler[0].Id);
        Assert.True(vm.Talepler[0].Secili);
        Assert.Equal("Ekstre PDF'i açılmıyor", vm.PanelBaslik);
        Assert.Equal("Hata", vm.PanelAltBaslik);
    }
}
