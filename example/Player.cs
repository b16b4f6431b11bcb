// The user of the example: every so often presses on the objects it sees, satellites first, as
// many as one shot may hold, one a frame, then lets go.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player
{
	readonly AdriftGame m_Game;
	readonly Queue<MovingObject> m_Aim = new Queue<MovingObject>();
	float m_NextVolley;

	public Player(AdriftGame game)
	{
		m_Game = game;
	}

	// Before each frame
	public void Act()
	{
		Bounds screen = new Bounds(new Vector3(Screen.width / 2, Screen.height / 2, 0), new Vector3(Screen.width, Screen.height, 0));
		if (m_Aim.Count == 0 && m_Game.GetGameState() == AdriftGame.GameState.GAME_PLAYING && Time.time >= m_NextVolley)
		{
			m_NextVolley = Time.time + 4;
			IEnumerable<MovingObject> seen = Object.FindObjectsOfType<MovingObject>()
				.Where(obj => !(obj is Laser) && obj.GetState() == AdriftGame.ObjectState.ALIVE && screen.Contains(obj.GetBounds().center));
			foreach (MovingObject obj in seen.OrderBy(obj => obj.GetObjectType() != AdriftGame.ObjectType.SATELLITE).Take(m_Game.GetShotLevel()))
				m_Aim.Enqueue(obj);
		}
		Input.mouseDown = false;
		while (m_Aim.Count > 0)
		{
			MovingObject target = m_Aim.Dequeue();
			if (target)
			{
				Input.mousePosition = target.GetBounds().center;
				Input.mouseDown = true;
				break;
			}
		}
	}
}
