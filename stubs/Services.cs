// Stand-ins for the outside services: the Soomla store (billing), Chartboost (ads) and Google Play Games (sign-in).
// None of them reaches a real service. The store answers unpaid and the ad network has no video: only a
// test's own call raises a completed purchase or a completed video.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Soomla.Highway
{
	public static class SoomlaHighway
	{
		public static void Initialize() { }
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualItem
	{
		public string Name, Description;
		public string ItemId { get; private set; }
		public VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; private set; }
		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}

	public class VirtualGood { }
	public class VirtualCategory { }
	public class PurchaseType { }

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency { get { return "$" + Price.ToString("0.00", CultureInfo.InvariantCulture); } }
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem { ProductId = productId, Price = price }; }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
	}

	/// <summary>Billing stand-in: keeps the assets and what was asked for; no purchase ever completes here.</summary>
	public static class SoomlaStore
	{
		public static IStoreAssets assets;
		public static List<VirtualCurrencyPack> asked = new List<VirtualCurrencyPack>();

		public static void Initialize(IStoreAssets storeAssets) { assets = storeAssets; }

		/// <summary>
		/// Only records the asked pack; Soomla starts the billing flow, and no purchase event
		/// follows here.
		/// </summary>
		public static void BuyMarketItem(string productId, string payload)
		{
			asked.Add(assets.GetCurrencyPacks().First(p => ((PurchaseWithMarket)p.PurchaseType).MarketItem.ProductId == productId));
		}

		internal static void Reset()
		{
			assets = null;
			asked.Clear();
			StoreEvents.OnMarketPurchase = null;
		}
	}
}

namespace ChartboostSDK
{
	public enum CBImpressionError { NoAdFound }

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	/// <summary>Ad stand-in: there is no ad network here, so every video fails to load.</summary>
	public static class Chartboost
	{
		public static Action<CBLocation, int> didCompleteRewardedVideo;
		public static Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

		public static void showRewardedVideo(CBLocation location)
		{
			// Every call reports NoAdFound at once in this stub, while Chartboost plays a cached
			// rewarded video and then raises didCompleteRewardedVideo.
			didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames
{
	/// <summary>Sign-in stand-in: the device's local player signs in at once; reports are kept, not sent.</summary>
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		public bool authenticated { get; private set; }
		public string shownLeaderboard;
		public Dictionary<string, double> progress = new Dictionary<string, double>();
		public Dictionary<string, long> scores = new Dictionary<string, long>();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public void Authenticate(Action<bool> callback) { Authenticate(callback, false); }
		/// <summary>
		/// The silent flag is ignored and sign-in always succeeds here, unlike Google Play Games,
		/// where it can fail or show the sign-in screen.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			authenticated = true;
			callback(true);
		}

		public void ShowLeaderboardUI(string board) { shownLeaderboard = board; }
		/// <summary>
		/// Progress is kept in progress and reported as sent, with nothing reaching Google Play
		/// Games.
		/// </summary>
		public void ReportProgress(string id, double value, Action<bool> callback) { progress[id] = value; callback(true); }
		public void ReportScore(long score, string board, Action<bool> callback) { scores[board] = score; callback(true); }
	}
}
