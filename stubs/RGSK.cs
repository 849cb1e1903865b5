// Stand-in for the RGSK race kit's RaceManager: only the pause that the race screen uses.
using UnityEngine;

namespace RGSK
{
	public class RaceManager : MonoBehaviour
	{
		public static RaceManager instance;
		public enum RaceState { Racing, Paused }
		public RaceState _raceState;

		void Awake ()
		{
			instance = this;
		}

		// Toggles between racing and paused; time stands still while paused.
		public void PauseRace ()
		{
			_raceState = _raceState == RaceState.Paused ? RaceState.Racing : RaceState.Paused;
			Time.timeScale = _raceState == RaceState.Paused ? 0 : 1;
		}
	}
}
