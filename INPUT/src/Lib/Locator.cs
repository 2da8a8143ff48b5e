/*
 * Keeps a process-wide list of service providers and resolves services from them, newest
 * registration first. Register must run at startup before any lookup, or lookups throw. Lookups
 * and changes lock on the same list. The GetRequiredServices overloads resolve their types in
 * order and stop at the first that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace INPUT.Lib;

public static class Locator
{
	/// <summary>
	/// AsReadOnly wraps the live list rather than copying it, so later registrations show through
	/// this view.
	/// </summary>
	public static IReadOnlyList<IServiceProvider> Providers => _Providers.AsReadOnly();

	private static readonly List<IServiceProvider> _Providers = new List<IServiceProvider>();

	public static T GetService<T>()
	{
		List<IServiceProvider> providers = _Providers;
		lock (providers)
		{
			if (_Providers.Count == 0)
			{
				throw new InvalidOperationException("No service providers registered. Call Locator.Register(IServiceProvider) on the app startup.");
			}

			// Providers are asked in list order and the first non-null result wins; if none
			// resolves T, FirstOrDefault yields default(T).
			return _Providers.Select((IServiceProvider provider) => provider.GetService<T>()).FirstOrDefault((T service) => service != null);
		}
	}

	public static T GetRequiredService<T>()
	{
		T service = GetService<T>();
		if (service == null)
		{
			// Reached when no registered provider returned a non-null instance.
			throw new InvalidOperationException($"Could not resolve the service of type {typeof(T)}");
		}

		return service;
	}

	public static object GetService(Type serviceType)
	{
		List<IServiceProvider> providers = _Providers;
		lock (providers)
		{
			if (_Providers.Count == 0)
			{
				throw new InvalidOperationException("No service providers registered. Call Locator.Register(IServiceProvider) on the app startup.");
			}

			return _Providers.Select((IServiceProvider provider) => provider.GetService(serviceType)).FirstOrDefault((object service) => service != null);
		}
	}

	public static void Register(IServiceProvider provider)
	{
		List<IServiceProvider> providers = _Providers;
		lock (providers)
		{
			// Inserting at index 0 gives the newest provider priority: with A registered and then
			// B, a type both supply comes from B.
			_Providers.Insert(0, provider);
		}
	}

	public static bool Unregister(IServiceProvider provider)
	{
		List<IServiceProvider> providers = _Providers;
		lock (providers)
		{
			// Returns false if the provider was never registered; the rest keep their order.
			return _Providers.Remove(provider);
		}
	}

	public static void GetRequiredServices<T1, T2>(out T1 service1, out T2 service2)
	{
		service1 = GetRequiredService<T1>();
		service2 = GetRequiredService<T2>();
	}

	public static void GetRequiredServices<T1, T2, T3>(out T1 service1, out T2 service2, out T3 service3)
	{
		service1 = GetRequiredService<T1>();
		service2 = GetRequiredService<T2>();
		service3 = GetRequiredService<T3>();
	}

	public static void GetRequiredServices<T1, T2, T3, T4>(out T1 service1, out T2 service2, out T3 service3, out T4 service4)
	{
		service1 = GetRequiredService<T1>();
		service2 = GetRequiredService<T2>();
		service3 = GetRequiredService<T3>();
		service4 = GetRequiredService<T4>();
	}

	public static void GetRequiredServices<T1, T2, T3, T4, T5, T6>(out T1 service1, out T2 service2, out T3 service3, out T4 service4, out T5 service5, out T6 service6)
	{
		service1 = GetRequiredService<T1>();
		service2 = GetRequiredService<T2>();
		service3 = GetRequiredService<T3>();
		service4 = GetRequiredService<T4>();
		service5 = GetRequiredService<T5>();
		service6 = GetRequiredService<T6>();
	}
}
