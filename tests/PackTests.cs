/*
 * Writes two pack XML files into the fresh Data folder for every test, then checks what the pack
 * managers read back from them: which packs are installed, one pack's title, colour and assets,
 * and the filtered asset list the menus use. The constructor runs after the PlayerTest
 * constructor, so Data already exists and is empty. The Ids helper asks for that list and reduces
 * it to asset ids in their returned order. The two packs deliberately share one asset file, so the
 * list must drop one copy of it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using ValnoNor.InAppPurchasing.Local;
using ValnoNor.MelmeVio.Games.Colouring;
using Xunit;

namespace Tests
{
	/// <summary>The installed packs' XML and the asset list the menus ask the pack manager for.</summary>
	public class PackTests : PlayerTest
	{
		public PackTests()
		{
			// Both packs list shared/x.png under different ids. The duplicate test expects zoo's
			// shared_new to survive, which holds only while zoo is read after a_pack, the order
			// the available pack IDs come back in.
			Pack("a_pack", "A", "<asset id=\"shared_old\" assetName=\"shared/x.png\" priority=\"9\"/><asset id=\"bee\" assetName=\"a_pack/bee.png\" priority=\"2\"/>");
			Pack("zoo", "Zoo", "<asset id=\"lion\" assetName=\"zoo/lion.png\" priority=\"3\" locked=\"true\"/><asset id=\"shared_new\" assetName=\"shared/x.png\" priority=\"1\"/><asset id=\"owl\"/>");
		}

		/// <summary>
		/// Each pack becomes one en XML file named by its id. The FF0000 colour is what the test
		/// reads back as Color.red.
		/// </summary>
		void Pack(string id, string title, string assets)
		{
			Directory.CreateDirectory(Data + "/assets/xml/en");
			File.WriteAllText(Data + "/assets/xml/en/" + id + ".xml",
				"<pack><config><title>" + title + "</title><colour>FF0000</colour></config><colouring>" + assets + "</colouring></pack>");
		}

		/// <summary>
		/// The list arrives through the callback, so that callback must run before GetPackAssetList
		/// returns; otherwise list is still null and the Select call fails.
		/// </summary>
		static List<string> Ids(string filter = "", MelmeVioColouringAssetType type = MelmeVioColouringAssetType.Colouring)
		{
			List<MelmeVioPackAsset> list = null;
			MelmeVioColouringPackManager.instance.GetPackAssetList(type, l => list = l, filter);
			return list.Select(a => a.id).ToList();
		}

		[Fact]
		public void PackXmlGivesTitleColourAndItsColouringAssets()
		{
			Assert.Equal(new[] { "a_pack", "zoo" }, SB_LocalPackManager.instance.GetAllAvailablePackIDs().Cast<string>());
			Assert.Null(MelmeVioColouringPackManager.instance.GetPackContents("none"));
			MelmeVioColouringPackContents zoo = MelmeVioColouringPackManager.instance.GetPackContents("zoo");
			Assert.Equal("Zoo", zoo.Title);
			Assert.Equal(Color.red, zoo.Colour);
			MelmeVioPackAsset lion = (MelmeVioPackAsset)zoo.Colouring[0], owl = (MelmeVioPackAsset)zoo.Colouring[2];
			Assert.Equal(("lion", "zoo/lion.png", 3, true, MelmeVioColouringAssetType.Colouring), (lion.id, lion.assetName, lion.priority, lion.locked, lion.type));
			// An asset element with no attributes reads as an empty file name, priority 0 and not
			// locked.
			Assert.Equal(("owl", "", 0, false), (owl.id, owl.assetName, owl.priority, owl.locked));
			Assert.Equal("file:///" + Data + "/assets/zoo/lion.png", lion.FileName);
		}

		[Fact]
		public void AssetListKeepsAssetsWhoseIdOrFileMatchesTheFilter()
		{
			Assert.Equal(new[] { "lion" }, Ids("lion"));
			// The filter also matches the file name, so "a_pack/" keeps only bee. shared_old has
			// the same text in neither its id nor its file.
			Assert.Equal(new[] { "bee" }, Ids("a_pack/"));
			Assert.Empty(Ids("cat"));
			Assert.Empty(Ids("", MelmeVioColouringAssetType.PACK_PAGE));
		}

		[Fact]
		public void AssetListDropsAnEarlierPacksSameFileAndSortsByPriority()
		{
			// Priorities run from high to low: lion 3, bee 2, shared_new 1, owl 0. shared_old,
			// priority 9, is missing because zoo's later shared_new uses the same file.
			Assert.Equal(new[] { "lion", "bee", "shared_new", "owl" }, Ids());
		}
	}
}
