using System;
using UnityEngine;
using System.Collections;
using Cynora.Utils;

namespace Cynora.IAP {
	/**
	 * A class that represents abstracted data for purchasable items
	 */
	public abstract class IAPItem {
		protected IAPItem(Hashtable data) {
			Initialize(data);
		}
		
		void Initialize(Hashtable data) {
			this.ProductIdentifier = data[GetPlatformIdentifierKey()] as string;
			this.Type = ((data["type"] as string).Equals("non-consumable")) ? IAPItemType.NonConsumable : IAPItemType.Consumable;
			this.Title = data["title"] as string;
			this.Description = data["description"] as string;
			this.Price = ParsePrice(data["price"] as string);
			this.PriceInBaseCurrency = this.Price;
			this.CurrencySymbol = data["currencySymbol"] as string;
			this.ImagePath = data["imagePath"] as string;
		} 

		/// <summary>
		/// Gets product identifier
		/// </summary>
		public string ProductIdentifier {
			get {
				return AndroidProductIdentifier;
			}
			protected set {
				AndroidProductIdentifier = value;
			}
		}

		/// <summary>
		/// Gets ios product identifier
		/// </summary>
		public string IOSProductIdentifier {
			get;
			protected set;
		}

		/// <summary>
		/// Gets android product identifier
		/// </summary>
		public string AndroidProductIdentifier {
			get;
			protected set;
		}

		/// <summary>
		/// Gets the enum representing the Type of IAP this is
		/// </summary>
		public IAPItemType Type {
			get;
			protected set;
		}

		/// <summary>
		/// Gets Title
		/// </summary>
		public string Title {
			get;
			protected set;
		}

		/// <summary>
		/// Gets Description
		/// </summary>
		public string Description {
			get;
			protected set;
		}

		/// <summary>
		/// Gets Price
		/// </summary>
		public decimal Price {
			get;
			protected set;
		}

		/// <summary>
		/// Gets the price of the item in the base currency of the region of the app store
		/// </summary>
		public decimal PriceInBaseCurrency {
			get;
			protected set;
		}

		/// <summary>
		/// Gets CurrencySymbol. The currency symbol for the app store region
		/// </summary>
		public string CurrencySymbol {
			get;
			protected set;
		}

		public string ImagePath {
			get;
			protected set;
		}

		public void Update(GoogleSkuInfo skuInfo) {
			this.Title = StripAppName(skuInfo.title);
			this.Description = skuInfo.description;
			this.Price = decimal.Round(Convert.ToDecimal(skuInfo.priceAmountMicros)/ 1000000.0m ,2); //price is in micros
			this.CurrencySymbol = skuInfo.priceCurrencyCode;
		}
		
		decimal ParsePrice(string price) {
			return decimal.Parse(price);
		}

		string GetPlatformIdentifierKey() {
			return "androidProductId";
		}
		
		static string StripAppName(string skuTitle) {
			int firstOpeningParenthesesIndex = skuTitle.IndexOf('(');
			if (firstOpeningParenthesesIndex != -1) {
				int actualTitleLength = firstOpeningParenthesesIndex - 1; //Minus one is to account space between real title and parentheses values
				skuTitle = skuTitle.Substring(0, actualTitleLength);
			}
			return skuTitle;
		}
	}
}
