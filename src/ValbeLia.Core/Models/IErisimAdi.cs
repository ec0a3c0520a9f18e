/*
 * Contract that exposes a single read-only string property, ErisimAdi, to implementers.
 */
namespace ValbeLia.Core.Models;

public interface IErisimAdi
{
    string ErisimAdi { get; }
}
