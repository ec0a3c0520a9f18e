using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ValbeLia.Desktop;

/// <summary>
/// ReplaceAll -- Tek Reset bildirimiyle tum listeyi degistirir.
/// Clear() + tek tek Add yerine kullanilir: her ekleme icin ayri bildirim
/// uretilmez, liste bir kez yeniden cizilir.
/// </summary>
public sealed class BulkObservableCollection<T> : ObservableCollection<T>
{
    public BulkObservableCollection() { }

    public BulkObservableCollection(IEnumerable<T> collection) : base(collection) { }

    public void ReplaceAll(IEnumerable<T>? items)
    {
        // This throws if a CollectionChanged handler tries to change the collection while it is
        // being notified.
        CheckReentrancy();
        // Replacing the list with itself would only raise a needless Reset.
        if (ReferenceEquals(items, this) || ReferenceEquals(items, Items)) { return; }
        var bosaydiMi = Items.Count == 0;
        // Aynı koleksiyon üzerindeki tembel sorgu temizlemeden önce okunur.
        var yeniler = items is null ? null : new List<T>(items);
        Items.Clear();
        if (yeniler is not null)
        {
            foreach (var item in yeniler) { Items.Add(item); }
        }
        // Going from empty to empty changes nothing, so no notification is raised. A null argument
        // clears the list.
        if (bosaydiMi && Items.Count == 0) { return; }
        // Count and Item[] are the property names that bindings listen to on ObservableCollection.
        OnPropertyChanged(new PropertyChangedEventArgs("Count"));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
