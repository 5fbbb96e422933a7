using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace SimpleSuffle
{
	/// <summary>
	/// Classe responsável por trazer randomizações
	/// de forma thread safe
	/// </summary>
	public static class ThreadSafeRandom
	{
		/// <summary>
		/// ThreadStatic gives each thread its own Random, because System.Random is not safe to
		/// share across threads.
		/// </summary>
		[ThreadStatic] private static Random Local;

		public static Random ThisThreadsRandom
		{
			// The thread id is mixed into the seed so threads created in the same tick get
			// different sequences; unchecked lets the product wrap around.
			get { return Local ?? (Local = new Random(unchecked(Environment.TickCount * 31 + Thread.CurrentThread.ManagedThreadId))); }
		}
	}

	/// <summary>
	/// Classe de extensões
	/// </summary>
	static class MyExtensions
	{
		/// <summary>
		/// Randomiza a lista passada
		/// </summary>
		/// <param name="list">Lista de valores genéricas</param>
		/// <typeparam name="T">Tipo genérico da lista</typeparam>
		public static void Shuffle<T>(this IList<T> list)  
		{  
			int n = list.Count;  
			while (n > 1) {  
				n--;  
				// Fisher-Yates: k is in 0..n inclusive. Lists of 0 or 1 items are left unchanged.
				int k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);  
				T value = list[k];  
				list[k] = list[n];  
				list[n] = value;  
			}  
		}
	}
}
