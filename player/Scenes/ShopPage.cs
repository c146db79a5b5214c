// The Shop page of the Title scene: its controller with the restore button and the product view.
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class TitleScene
	{
		static partial void AddShop(GameObject pages)
		{
			var shop = Node("Shop", pages, false);
			var page = shop.AddComponent<ShopPageController>();
			Button("Back", shop, page, "OnClickBack");
			page.restoreButton = Button("Restore", shop, page, "OnClickRestore");

			var product = Node("Product", shop);
			var view = product.AddComponent<ProductView>();
			view.itemName = Label("Name", product);
			view.price = Label("Price", product);
			view.button = Button("Buy", product);
			view.buyText = Label("Text", view.button.gameObject);
			page.view = view;
		}
	}
}
