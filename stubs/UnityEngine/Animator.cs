// Stand-in for the Unity engine: the Animator with its parameters, and a small controller that the
// host fills in, standing for an animator controller asset (states, lengths, transitions).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Empty in this stub, while Unity's AnimatorStateInfo carries data such as the state's length
	/// and normalizedTime; every behaviour call here also passes layer index 0.
	/// </summary>
	public struct AnimatorStateInfo {
	}

	public class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public enum AnimatorConditionMode { If, Less }

	public class AnimatorState {
		public string name;
		public StateMachineBehaviour[] behaviours;
		// When above 0, the state goes to next after this many seconds.
		public float length;
		public AnimatorState next;
		internal List<(AnimatorState to, string parameter, AnimatorConditionMode mode, float threshold)> transitions = new List<(AnimatorState, string, AnimatorConditionMode, float)>();

		public AnimatorState AddTransition(AnimatorState to, string parameter, AnimatorConditionMode mode, float threshold = 0) {
			transitions.Add((to, parameter, mode, threshold));
			return this;
		}
	}

	public class AnimatorController {
		public List<AnimatorState> states = new List<AnimatorState>();

		// The first state added is the one the animator starts in.
		public AnimatorState AddState(string name, params StateMachineBehaviour[] behaviours) {
			var state = new AnimatorState { name = name, behaviours = behaviours };
			states.Add(state);
			return state;
		}
	}

	public class Animator : Behaviour {
		public AnimatorController controller;
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private HashSet<string> triggers = new HashSet<string>();
		private AnimatorState state;
		private float state_time;

		public string current_state { get { return state == null ? null : state.name; } }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var value) && value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var value) ? value : 0; }
		// A trigger stays set until a transition takes it.
		public void SetTrigger(string name) { triggers.Add(name); }
		public bool IsTriggerSet(string name) { return triggers.Contains(name); }

		internal string Parameters() {
			return string.Join(", ", bools.Select(p => p.Key + "=" + p.Value).Concat(floats.Select(p => p.Key + "=" + p.Value)).Concat(triggers.Select(t => t + " (trigger)")));
		}

		internal override void OnCopied() {
			bools = new Dictionary<string, bool>(bools);
			floats = new Dictionary<string, float>(floats);
			triggers = new HashSet<string>(triggers);
			state = null;
		}

		internal static void StepAll() {
			var animators = EngineDriver.ActiveObjects().SelectMany(go => go.components.OfType<Animator>()).Where(a => a.enabled && a.controller != null).ToList();
			foreach(var animator in animators)
				animator.Step();
		}

		void Step() {
			if(state == null) {
				Enter(controller.states.First());
				return;
			}
			state_time += Time.deltaTime;
			foreach(var behaviour in state.behaviours)
				behaviour.OnStateUpdate(this, new AnimatorStateInfo(), 0);
			var taken = state.transitions.FirstOrDefault(t => Holds(t.parameter, t.mode, t.threshold));
			if(taken.to != null) {
				triggers.Remove(taken.parameter);
				Enter(taken.to);
			} else if(state.length > 0 && state_time >= state.length - 0.0001f && state.next != null)
				Enter(state.next);
		}

		bool Holds(string parameter, AnimatorConditionMode mode, float threshold) {
			if(mode == AnimatorConditionMode.If)
				return GetBool(parameter) || triggers.Contains(parameter);
			return GetFloat(parameter) < threshold;
		}

		void Enter(AnimatorState next) {
			if(state != null)
				foreach(var behaviour in state.behaviours)
					behaviour.OnStateExit(this, new AnimatorStateInfo(), 0);
			state = next;
			state_time = 0;
			foreach(var behaviour in state.behaviours)
				behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
		}
	}
}
