/*
 * Exercises the game's library code with little or no scene. It converts a MySQL Workbench script
 * to SQLite and runs it, round-trips values through SecurityManager, checks the events FileUtils
 * raises, and fills and escapes query placeholders. One test loads the game scene only for its
 * camera, to check the screen-to-world mapping, and another checks that the unsupported app-state
 * client refuses its calls. Each test still gets Fresh's own data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.Native;
using UnityEngine;
using Xunit;

/// <summary>
/// The parts that need no scene, and the one that needs only a camera.
/// </summary>
public class LibraryTests : Fresh {
	const string workbenchScript =
		"-- MySQL Workbench Forward Engineering\n" +
		"SET @OLD_UNIQUE_CHECKS=@@UNIQUE_CHECKS, UNIQUE_CHECKS=0;\n" +
		"-- Table `user`\n" +
		"DROP TABLE IF EXISTS `user` ;\n" +
		"CREATE TABLE IF NOT EXISTS `user` (\n" +
		"  `id` INT NOT NULL AUTO_INCREMENT,\n" +
		"  `is_login` TINYINT(1) NOT NULL DEFAULT 0,\n" +
		"  `last_score` VARCHAR(45) NOT NULL COMMENT 'encrypted',\n" +
		"  PRIMARY KEY (`id`))\n" +
		"ENGINE = InnoDB;\n" +
		"-- Table `coin`\n" +
		"CREATE TABLE IF NOT EXISTS `coin` (\n" +
		"  `id` INT NOT NULL AUTO_INCREMENT,\n" +
		"  `value` INT NULL, /* points */\n" +
		"  PRIMARY KEY (`id`))\n" +
		"ENGINE = InnoDB;\n";

	[Fact]
	public void WorkbenchScriptBecomesSqliteTablesInDropCreatePairs() {
		string sqlite = DBParser.instance.parsingMySqlToSqlLite(new TextAsset(workbenchScript));
		List<string> scripts = DBParser.instance.getListMakeTableScript(sqlite);

		// The script has a DROP only for `user`, yet four scripts come back, so the parser
		// supplies the missing `coin` DROP to keep the drop-then-create pairs.
		Assert.Equal(4, scripts.Count);
		Assert.Equal("DROP TABLE IF EXISTS `user` ;", scripts[0]);
		Assert.Equal("DROP TABLE IF EXISTS `coin` ;", scripts[2]);
		Assert.Contains("`id` INTEGER PRIMARY KEY ASC AUTOINCREMENT NOT NULL,", scripts[1]);
		Assert.Contains("`is_login` Boolean NOT NULL DEFAULT 0,", scripts[1]);
		Assert.DoesNotContain("COMMENT", scripts[1]);
		Assert.DoesNotContain("/*", scripts[3]);
		Assert.DoesNotContain("ENGINE", sqlite);

		// The pairs run on SQLite through the game's own connection.
		DBConnect.instance.openDB("parsed.db");
		foreach (string script in scripts) DBConnect.instance.query(script);
		DBConnect.instance.query("INSERT INTO coin (value) VALUES (30);");
		Assert.True(File.Exists(Path.Combine(data, "parsed.db")));
	}

	[Fact]
	public void ValuesRoundTripThroughEncryption() {
		string longText = "a saved string longer than one block, with ünïcode and 'quotes'";
		// The smallest int survives the round trip. An encrypted 7 that is not "7" shows the
		// stored text is not the plain value.
		Assert.Equal(-2147483648, SecurityManager.getInt(SecurityManager.setInt(-2147483648)));
		Assert.Equal(12.5f, SecurityManager.getFloat(SecurityManager.setFloat(12.5f)));
		Assert.Equal(longText, SecurityManager.getString(SecurityManager.setString(longText)));
		Assert.NotEqual("7", SecurityManager.setInt(7));
	}

	[Fact]
	public void FilesAreWrittenAndReadWithEvents() {
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string read = null, failed = null;
		bool written = false;
		FileUtils files = new FileUtils();
		files.onSuccessFileLoaded += text => read = text;
		files.onFailFileLoaded += error => failed = error;
		files.onSuccessFileWrite += () => written = true;

		// A missing file raises the failure event, with a message that contains the path, and
		// never the success event.
		files.getTextFileDataToString(path);
		Assert.Contains(path, failed);
		Assert.Null(read);

		files.createFile(path, "databaseName=a.db&");
		// The second write replaces the first instead of appending to it.
		files.createFile(path, "second");
		files.getTextFileDataToString(path);
		Assert.True(written);
		Assert.Equal("second", read);
	}

	[Fact]
	public void PlaceholdersAreFilledAndQuotesDoubled() {
		// A single quote in an argument is doubled before it is placed in the query.
		Assert.Equal("UPDATE user SET last_score = 'it''s' where id = 1;", Query.parser(Query.STR_UPDATE_SCORE, new string[] { "it's" }));
		Assert.Equal("SELECT * FROM user where id = 1;", Query.parser(Query.STR_SELECT_ALL_USERDATA, new string[0]));
		// Passing the wrong number of arguments for a template throws ArgumentException.
		Assert.Throws<ArgumentException>(() => Query.parser(Query.STR_INSERT_INIT_USERDATA, new string[] { "0" }));
	}

	[Fact]
	public void ScreenPointsAndRectsMapToTheWorld() {
		launch("game");
		GameManager game = GameManager.instance;
		// At distance 10 with a 60° field of view, the half height is 10·tan 30° ≈ 5.774, and the
		// half width on an 800×480 screen is 5.774·800/480 ≈ 9.623.
		float halfHeight = 10 * (float)Math.Tan(Math.PI / 6), halfWidth = halfHeight * 800 / 480;

		Vector3 corner = game.screenTo3D(0, 0, 10);
		Assert.Equal(-halfWidth, corner.x, 3);
		Assert.Equal(-halfHeight, corner.y, 3);
		Assert.Equal(0, corner.z, 3);

		Rect screen = game.bound3D(10);
		Assert.Equal(2 * halfWidth, screen.width, 3);
		Assert.Equal(2 * halfHeight, screen.height, 3);
		Rect inset = game.bound3D(11, new Vector3(400, 120, 1));
		Assert.Equal(0, inset.width, 3);
		Assert.Equal(halfHeight, inset.height, 3);
		Rect region = game.bound3D(10, new Rect(0, 0, 400, 480));
		Assert.Equal(-halfWidth, region.x, 3);
		Assert.Equal(0, region.width, 3);
		Assert.Equal(halfHeight, region.height, 3);

		GameObject obj = new GameObject();
		obj.transform.localScale = new Vector3(2, 1, 4);
		// The rect is the upper-right quarter of the screen. Its world width is 9.623, so scale x
		// goes from 2 to 9.623, and z, scaled by the same factor, goes from 4 to 19.245. The
		// object is centred at (4.811, 2.887).
		game.SetGameObjPosition(obj, new Rect(400, 240, 400, 240), 10);
		Assert.Equal(halfWidth, obj.transform.localScale.x, 3);
		Assert.Equal(2 * halfWidth, obj.transform.localScale.z, 3);
		Assert.Equal(halfWidth / 2, obj.transform.position.x, 3);
		Assert.Equal(halfHeight / 2, obj.transform.position.y, 3);
	}

	[Fact]
	public void AppStateIsRefusedWhereUnsupported() {
		// Both calls throw NotImplementedException carrying the message given to the constructor.
		UnsupportedAppStateClient client = new UnsupportedAppStateClient("app state is not supported here");
		Assert.Equal("app state is not supported here", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
		Assert.Equal("app state is not supported here", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null)).Message);
	}
}
