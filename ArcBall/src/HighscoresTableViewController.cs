/*
 * Fills a table from the highscores returned by a new Player. It reuses cells, shows one row per
 * entry as "nick points", and gives every row half an element in height.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLib;

public class HighscoresTableViewController : UITableViewController {
	
	HighscoresWebsite highscoresWebsite;
	List<HighscoreItem> highscores;

	public HighscoresTableViewController(IntRect rect) : base(rect) {
		view.Color = new Color32(0, 0, 0 , 0);
		UpdateData();
		ReloadData();
	}


	public void UpdateData() {
		Player player = new Player();
		highscores = player.GetHighscores();
	}

	protected override UITableViewCell CellForRow(int indexPath) {
		// The cell's view is a UIArcButton, set in TestTableViewCell.
		TestTableViewCell cell = DequeueReusableCell<TestTableViewCell>() as TestTableViewCell;
		UIArcButton label = (UIArcButton)cell.view;

		// The label is rewritten only when its text differs from the nick.
		if(label.GetText() != highscores[indexPath].nick) {
			label.SetText(highscores[indexPath].nick + " " + highscores[indexPath].points);
		}
		return cell;
	}
	
	protected override int NumberOfRows() {
		// A null list shows as an empty table.
		if(highscores != null) {
			return highscores.Count;
		}
		else {
			return 0;
		}
	}
	
	protected override int HeightAtIndexPath(int indexPath) {
		return Layout.elementSize / 2;
	}
		
	protected override void DidSelectRow(int indexPath) {
		base.DidSelectRow(indexPath);
	}


}
