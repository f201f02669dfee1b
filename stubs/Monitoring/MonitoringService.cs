// Stand-in for the maker's library Jalvavik.Monitoring: a monitoring service that records nothing.
namespace Jalvavik.Monitoring.Abstract;

/// <summary>Monitoring of the service <typeparamref name="T"/>.</summary>
public interface IMonitoringService<T>;

/// <summary>A monitoring service that records nothing.</summary>
public sealed class MonitoringService<T> : IMonitoringService<T>;
