/*
 * Bus contract pairing a Notified event with Publish, both typed by ForceUpdateInfo, plus a
 * parameterless Sifirla.
 */
using System;
using System.Runtime.CompilerServices;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IForceUpdateBus
{
    event EventHandler<ForceUpdateInfo> Notified;
    void Publish(ForceUpdateInfo info);
    void Sifirla();
}
