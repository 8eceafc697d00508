// Stand-in for Amazon's in-app purchasing plugin's AmazonItem and AmazonReceipt: plain data.
using System;

public class AmazonItem {
	public string sku;
	public string price;

	public AmazonItem(string sku, string price) {
		this.sku = sku;
		this.price = price;
	}
}

public class AmazonReceipt {
	public string sku;

	public AmazonReceipt(string sku) {
		this.sku = sku;
	}
}
