/*
 * Checks that CheckConf creates a missing node with its default and returns that same node later,
 * whatever default is passed. It also checks that the node is written to the configuration file
 * under the local application data folder.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace ProfiMonitor.Tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void MissingNodeIsCreatedWithItsDefaultAndSaved()
		{
			// A fresh GUID ensures the node does not exist yet.
			string name = "Test" + Guid.NewGuid().ToString("N");

			XmlNode node = Configuration.CheckConf(name, "42");
			Assert.Equal("42", node.InnerText);
			Assert.Same(node, Configuration.CheckConf(name, "7"));

			XmlDocument saved = new XmlDocument();
			saved.Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelreTra/ProfibusMonitor.conf"));
			Assert.Equal("42", saved.DocumentElement[name].InnerText);
			Assert.Equal("", Configuration.CheckConf(Configuration.CheckConf(name + "Node"), "Empty", "").InnerText);
		}
	}
}
