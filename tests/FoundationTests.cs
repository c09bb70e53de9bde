/*
 * Checks start-up and settings under a test registry key. Showing the main form fills the part
 * list, with AND2 among its parts, and sets Tex.gates. Settings written to the registry read back,
 * and server share paths map under a local root folder.
 */
using System.Windows.Forms;
using Xunit;

namespace CANcreate.Tests
{
	public class FoundationTests
	{
		[Fact]
		public void MainFormOpensAndLoadsThePartDatabase()
		{
			Settings.registryKey = @"Software\CANcreate.Tests";
			Program.mainForm = new MainForm();
			try
			{
				Program.mainForm.Show();
				// Lets the form's load handling run before the part list is checked.
				Application.DoEvents();
				Assert.NotEmpty(Database.partList);
				Assert.Contains(Database.partList, part => part.name == "AND2");
				Assert.NotNull(Tex.gates);
			}
			finally
			{
				Program.mainForm.Close();
			}
		}

		[Fact]
		public void SettingsRoundTripThroughTheRegistry()
		{
			Settings.registryKey = @"Software\CANcreate.Tests";
			Settings.Init();
			Settings.maxUndo = 7;
			Settings.defaultMessageFile = "/tmp/messages.xml";
			Settings.recentDesignFiles.AddItem("/tmp/a.ccs");
			Settings.WriteRegistry();
			Settings.maxUndo = 1;
			Settings.defaultMessageFile = "*.xml";
			Settings.ReadRegistry();
			Assert.Equal(7, Settings.maxUndo);
			Assert.Equal("/tmp/messages.xml", Settings.defaultMessageFile);
			// A stored zero undo limit is not taken as read, so the value loaded stays above zero.
			Settings.WriteRegistryString("MaxUndo", "0");
			Settings.ReadRegistry();
			Assert.True(Settings.maxUndo > 0);
		}

		[Fact]
		public void RemapServerPathMapsSharesToTheLocalFolder()
		{
			Settings.serverRootFolder = "/srv/local";
			// The share prefix gives way to serverRootFolder and the rest keeps its backslashes,
			// while a drive path comes back unchanged.
			Assert.Equal(@"/srv/local\Products\Parts.xml", Settings.RemapServerPath(@"\\fileserver.example\Products\Parts.xml"));
			Assert.Equal(@"C:\x.txt", Settings.RemapServerPath(@"C:\x.txt"));
		}
	}
}
