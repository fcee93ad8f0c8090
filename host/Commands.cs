// The host's commands: what a user types instead of touching the phone's screen.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace PicPuzHost
{
	public static class Commands
	{
		public const string Help =
			"commands:\n" +
			"  show             the scene and each visible object: label text, sprite, image, button state, pieces\n" +
			"  click NAME[#N]   tap an object (#N: the Nth active one of that name, from 1)\n" +
			"  drag PIECE ONTO  press PIECE, move it over ONTO in steps, release\n" +
			"  wait SECONDS     let game time pass\n" +
			"  help             this text\n" +
			"  quit             leave (so does the end of the input)\n" +
			"Each command is followed by one second of frames. \"(Clone)\" may be left off a name;\n" +
			"pieces and thumbnails are named by their index from 0 (piece #1 is \"0\").";

		// Runs one command line and returns what to print; null for quit.
		public static string Execute(string line)
		{
			// Splitting on a null separator splits on any whitespace and RemoveEmptyEntries drops
			// the gaps, so "  CLICK  Start " gives ["CLICK", "Start"]; only the command word is
			// lower-cased, and names keep their case.
			string[] w = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return "";
			switch (w[0].ToLowerInvariant())
			{
				case "show":
					return Show();
				case "click":
					if (w.Length != 2) return "usage: click NAME[#N]";
					return Click(w[1]);
				case "drag":
					if (w.Length != 3) return "usage: drag PIECE ONTO";
					return Drag(w[1], w[2]);
				case "wait":
					float s;
					// The invariant culture makes "0.5" parse the same under any locale; a
					// missing, extra, unparsable or negative argument gives the usage text and no
					// waiting.
					if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s) || s < 0f)
						return "usage: wait SECONDS";
					Engine.Run(s);
					return "waited " + w[1] + " s";
				case "help":
					return Help;
				case "quit":
				case "exit":
					// Null is the stop signal: Program.Main leaves its read loop on it instead of
					// printing.
					return null;
				default:
					return "unknown command: " + w[0] + " (try help)";
			}
		}

		// NAME or NAME#N: the Nth active object with that name (a clone's "(Clone)" may be left off).
		public static GameObject Find(string spec)
		{
			string name = spec;
			// A '#' counts only when it is not the first character and an integer follows it:
			// "Col3#2" gives name "Col3" and n 2, while "#2" or "a#b" stay whole names with n 1.
			// The else restores n, which a failed TryParse sets to 0.
			int n = 1, hash = spec.LastIndexOf('#');
			if (0 < hash && int.TryParse(spec.Substring(hash + 1), out n)) name = spec.Substring(0, hash);
			else n = 1;
			foreach (GameObject go in new List<GameObject>(Engine.Objects))
				if (go != null && go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)") && --n == 0)
					return go;
			return null;
		}

		static string Click(string spec)
		{
			GameObject go = Find(spec);
			if (go == null) return "no active object named " + spec;
			// Tap refuses an inactive object or one whose UIButton is disabled; only the disabled
			// case gets here, since Find returns only active objects.
			return UICamera.Tap(go) ? "clicked " + spec : "refused: " + spec + " is disabled";
		}

		static Vector2 ScreenPoint(GameObject go)
		{
			Vector3 p = go.transform.position;
			// World position plus half the screen, the same mapping UICamera.Tap uses, so the
			// world origin is the screen centre: on a 640-wide screen, x 0 becomes 320.
			return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
		}

		static string Drag(string pieceSpec, string ontoSpec)
		{
			GameObject piece = Find(pieceSpec), onto = Find(ontoSpec);
			if (piece == null) return "no active object named " + pieceSpec;
			if (onto == null) return "no active object named " + ontoSpec;
			Vector2 from = ScreenPoint(piece), to = ScreenPoint(onto);
			// The touch position is set before the press, so whatever handles OnPress reads the
			// start point.
			UICamera.lastTouchPosition = from;
			if (!UICamera.Press(piece, true)) return "refused: " + pieceSpec + " is disabled";
			Engine.Frame();
			from.x += 1f;
			UICamera.lastTouchPosition = from;
			Engine.Frame();
			// Ten equal steps with a frame after each, the last (f = 1) landing exactly on the
			// target: from x 101 to 301 the steps are 121, 141, … 301.
			for (int i = 1; i <= 10; i++)
			{
				float f = i / 10f;
				UICamera.lastTouchPosition = new Vector2(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f);
				Engine.Frame();
			}
			UICamera.Press(piece, false);
			return "dragged " + pieceSpec + " onto " + ontoSpec;
		}

		// The scene name, then each visible object with something to show, indented by its depth.
		public static string Show()
		{
			StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
			foreach (GameObject go in new List<GameObject>(Engine.Objects))
				if (go != null && go.transform.parent == null) Walk(go.transform, 0, sb);
			return sb.ToString().TrimEnd('\n');
		}

		static void Walk(Transform t, int depth, StringBuilder sb)
		{
			// Returning here also skips the whole subtree, so the children of an inactive object
			// never print, even when they are active themselves.
			if (!t.gameObject.activeSelf) return;
			UIRect rect = t.GetComponent<UIRect>();
			if (rect != null && rect.alpha < 0.01f) return;	// faded out: the user sees nothing of it
			bool pieceImage = t.name == "Image" && t.parent != null && t.parent.GetComponent<Piece>() != null;
			string what = pieceImage ? "" : Describe(t.gameObject);	// a piece's own line says it all
			// An object with nothing to describe prints no line, but its children are still walked
			// at depth + 1, so indentation follows the real hierarchy.
			if (what.Length > 0) sb.Append(' ', depth * 2).Append(t.name).Append(':').Append(what).Append('\n');
			foreach (Transform child in t) Walk(child, depth + 1, sb);
		}

		static string Describe(GameObject go)
		{
			StringBuilder sb = new StringBuilder();
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" sprite ").Append(sprite.spriteName);
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null) sb.Append(texture.mainTexture != null ? " (has image)" : " (no image)");
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			// The exact-type check leaves out subclasses such as UIScrollBar, so scroll bars are
			// not printed as bars.
			if (bar != null && bar.GetType() == typeof(UIProgressBar)) sb.Append(" bar ").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture));
			UIButton button = go.GetComponent<UIButton>();
			if (button != null) sb.Append(button.isEnabled ? " [enabled]" : " [disabled]");
			Piece piece = go.GetComponent<Piece>();
			if (piece != null)
			{
				int n;
				Vector3 p = go.transform.localPosition;
				// Brings any angle into 0 to 360: -90 becomes 270. The % 360 after rounding turns
				// 359.6, which rounds to 360, into 0.
				float rot = ((go.transform.localEulerAngles.z % 360f) + 360f) % 360f;
				// A numeric name is shown counting from 1, so the object "0" prints as piece #1;
				// any other name prints unchanged.
				sb.Append(" piece #").Append(int.TryParse(go.name, out n) ? (n + 1).ToString() : go.name)
					.Append(" at (").Append((int)System.Math.Round(p.x)).Append(", ").Append((int)System.Math.Round(p.y)).Append(")")
					.Append(" turned ").Append((int)System.Math.Round(rot) % 360);
				if (piece.isLocked) sb.Append(" locked");
			}
			return sb.ToString();
		}
	}
}
