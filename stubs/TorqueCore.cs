// Stand-in for the object, component, tick and scheduling core of the Torque X 2D engine
// (GarageGames.Torque.Core and .Sim), which is not to be had here. Written from the game's call
// sites: an object database with the register/unregister lifecycle, folders, components, tick
// callbacks that receive the controlling player's Move, a game-time schedule, and input: the
// devices (gamepads 0-3, keyboard, mouse), the players' input maps and the shown screen's map.
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;

namespace GarageGames.Torque.Core
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class TorqueXmlSchemaTypeAttribute : Attribute
    {
        public string DefaultValue { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public class TorqueXmlSchemaDependencyAttribute : Attribute
    {
        public Type Type { get; set; }
    }

    /// <summary>A named object type; an object may carry several (a bit each).</summary>
    public class TorqueObjectType
    {
        private static readonly Dictionary<string, TorqueObjectType> _types = new Dictionary<string, TorqueObjectType>();
        private static readonly TorqueObjectType _all = new TorqueObjectType("all", ~0UL);

        private TorqueObjectType(string name, ulong bits)
        {
            Name = name;
            Bits = bits;
        }

        public static TorqueObjectType AllObjects { get { return _all; } }
        public static TorqueObjectType None { get { return Get("none"); } }

        public string Name { get; private set; }
        internal ulong Bits { get; private set; }

        /// <summary>The type of the given name, made on first use (as a scene declares them).</summary>
        public static TorqueObjectType Get(string name)
        {
            if (name == "all")
                return _all;
            TorqueObjectType type;
            if (!_types.TryGetValue(name, out type))
                _types[name] = type = new TorqueObjectType(name, name == "none" ? 0UL : 1UL << _types.Count(t => t.Value.Bits != 0));
            return type;
        }
    }

    public class TorqueComponentContainer
    {
        private readonly TorqueObject _owner;
        private readonly List<TorqueComponent> _components = new List<TorqueComponent>();

        internal TorqueComponentContainer(TorqueObject owner) { _owner = owner; }

        internal List<TorqueComponent> List { get { return _components; } }

        public T FindComponent<T>() where T : class
        {
            foreach (TorqueComponent component in _components)
                if (component is T)
                    return component as T;
            return null;
        }

        public void AddComponent(TorqueComponent component)
        {
            _components.Add(component);
            component.Owner = _owner;
            if (_owner.IsRegistered)
                component._Register(_owner);
        }
    }

    public class TorqueObject
    {
        private bool _markForDelete;
        private TorqueObject _folder;
        private List<TorqueObject> _folderObjects = new List<TorqueObject>();

        public TorqueObject()
        {
            Components = new TorqueComponentContainer(this);
            ObjectType = TorqueObjectType.None;
        }

        public string Name { get; set; }

        /// <summary>The folder the object sits in (a GUI control's folder is the control it is shown in).</summary>
        public TorqueObject Folder
        {
            get { return _folder; }
            set
            {
                if (_folder != null)
                    _folder._folderObjects.Remove(this);
                _folder = value;
                if (value != null)
                    value._folderObjects.Add(this);
            }
        }

        /// <summary>The objects put in this folder, in order (what a GUI screen holds).</summary>
        public IEnumerable<TorqueObject> FolderObjects { get { return _folderObjects; } }

        public TorqueObjectType ObjectType { get; set; }
        public TorqueComponentContainer Components { get; private set; }
        public bool IsRegistered { get; internal set; }
        public TorqueObjectDatabase Manager { get { return TorqueObjectDatabase.Instance; } }

        /// <summary>Removes the object at the end of the tick.</summary>
        public bool MarkForDelete
        {
            get { return _markForDelete; }
            set
            {
                _markForDelete = value;
                if (value)
                    TorqueObjectDatabase.Instance._QueueDelete(this);
            }
        }

        /// <summary>True when the object carries the type; every object matches AllObjects.</summary>
        public bool TestObjectType(TorqueObjectType type)
        {
            return type == TorqueObjectType.AllObjects || (ObjectType.Bits & type.Bits) != 0;
        }

        /// <summary>A copy of the object and, through their CopyTo, of its components; not registered.</summary>
        public virtual TorqueObject Clone()
        {
            TorqueObject clone = (TorqueObject)MemberwiseClone();
            clone.Components = new TorqueComponentContainer(clone);
            clone.IsRegistered = false;
            clone._markForDelete = false;
            clone._folderObjects = new List<TorqueObject>();
            if (_folder != null)
                _folder._folderObjects.Add(clone);
            _CopyState(clone);
            foreach (TorqueComponent component in Components.List)
            {
                TorqueComponent copy = (TorqueComponent)Activator.CreateInstance(component.GetType());
                component.CopyTo(copy);
                copy.Owner = clone;
                clone.Components.List.Add(copy);
            }
            return clone;
        }

        /// <summary>Gives a clone its own copy of state the memberwise copy would share.</summary>
        internal virtual void _CopyState(TorqueObject clone) { }

        internal virtual void _OnRegistered() { }
        internal virtual void _OnUnregistered() { }
    }

    public class TorqueComponent
    {
        public TorqueComponent() { }

        public TorqueObject Owner { get; internal set; }

        public virtual void CopyTo(TorqueComponent obj) { }

        protected virtual bool _OnRegister(TorqueObject owner)
        {
            Owner = owner;
            return true;
        }

        protected virtual void _OnUnregister() { }

        protected virtual void _RegisterInterfaces(TorqueObject owner) { }

        internal bool _Register(TorqueObject owner)
        {
            Owner = owner;
            _RegisterInterfaces(owner);
            return _OnRegister(owner);
        }

        internal void _Unregister() { _OnUnregister(); }
    }

    /// <summary>The live objects: registered, found by name and type, and removed.</summary>
    public class TorqueObjectDatabase
    {
        private static readonly TorqueObjectDatabase _instance = new TorqueObjectDatabase();
        private readonly List<TorqueObject> _objects = new List<TorqueObject>();
        private readonly List<TorqueObject> _deletes = new List<TorqueObject>();

        public static TorqueObjectDatabase Instance { get { return _instance; } }

        /// <summary>Called for each object registered (the scene loader records them).</summary>
        internal event Action<TorqueObject> Registered;

        public void Register(TorqueObject obj)
        {
            if (obj.IsRegistered)
                return;
            obj.IsRegistered = true;
            _objects.Add(obj);
            if (Registered != null)
                Registered(obj);
            obj._OnRegistered();
            foreach (TorqueComponent component in obj.Components.List.ToArray())
                component._Register(obj);
        }

        public void Unregister(TorqueObject obj)
        {
            if (!obj.IsRegistered)
                return;
            obj.IsRegistered = false;
            _objects.Remove(obj);
            foreach (TorqueComponent component in obj.Components.List.ToArray())
                component._Unregister();
            obj._OnUnregistered();
        }

        public T FindObject<T>(string name) where T : class
        {
            foreach (TorqueObject obj in _objects)
                if (obj.Name == name && obj is T)
                    return obj as T;
            return null;
        }

        public TorqueObject FindObject(string name)
        {
            return FindObject<TorqueObject>(name);
        }

        public IEnumerable<T> FindRegisteredObjects<T>() where T : class
        {
            return _objects.OfType<T>().ToList();
        }

        public IEnumerable<T> FindObjectsOfObjectType<T>(TorqueObjectType type) where T : class
        {
            return _objects.Where(o => o.TestObjectType(type)).OfType<T>().ToList();
        }

        internal void _QueueDelete(TorqueObject obj)
        {
            if (!_deletes.Contains(obj))
                _deletes.Add(obj);
        }

        /// <summary>Removes the objects marked for delete (end of tick).</summary>
        internal void _ProcessDeletes()
        {
            while (_deletes.Count > 0)
            {
                TorqueObject obj = _deletes[0];
                _deletes.RemoveAt(0);
                Unregister(obj);
            }
        }
    }

    public class TorqueEvent<T>
    {
        public TorqueEvent(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public class TorqueEventManager
    {
        public delegate void TorqueEventDelegate<T>(string eventName, T data);

        private static readonly TorqueEventManager _instance = new TorqueEventManager();
        private readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        public static TorqueEventManager Instance { get { return _instance; } }

        public void MgrListenEvents<T>(TorqueEvent<T> ev, TorqueEventDelegate<T> handler, object data)
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(ev.Name, out list))
                _listeners[ev.Name] = list = new List<Delegate>();
            list.Add(handler);
        }

        public void MgrSilenceEvents<T>(TorqueEvent<T> ev, TorqueEventDelegate<T> handler, object data)
        {
            List<Delegate> list;
            if (_listeners.TryGetValue(ev.Name, out list))
                list.Remove(handler);
        }

        public void MgrPostEvent<T>(TorqueEvent<T> ev, T data)
        {
            List<Delegate> list;
            if (_listeners.TryGetValue(ev.Name, out list))
                foreach (TorqueEventDelegate<T> handler in list.ToArray())
                    handler(ev.Name, data);
        }
    }

    public class ScheduledEventArguments : EventArgs
    {
    }

    public delegate void ScheduledEventDelegate(object sender, ScheduledEventArguments args);

    /// <summary>One-shot callbacks after a delay in ms of game time.</summary>
    public class TorqueSchedule
    {
        private class Entry
        {
            public int Id;
            public double Time;
            public ScheduledEventDelegate Callback;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private int _nextId = 1;
        private double _time;

        public int Schedule(int delayMs, ScheduledEventDelegate callback)
        {
            Entry entry = new Entry { Id = _nextId++, Time = _time + delayMs, Callback = callback };
            _entries.Add(entry);
            return entry.Id;
        }

        public void Remove(int id)
        {
            _entries.RemoveAll(e => e.Id == id);
        }

        /// <summary>Moves game time on and calls what has come due, in order.</summary>
        internal void _Advance(float ms)
        {
            _time += ms;
            while (true)
            {
                Entry due = _entries.Where(e => e.Time <= _time).OrderBy(e => e.Time).ThenBy(e => e.Id).FirstOrDefault();
                if (due == null)
                    return;
                _entries.Remove(due);
                due.Callback(this, new ScheduledEventArguments());
            }
        }
    }
}

namespace GarageGames.Torque.Sim
{
    using GarageGames.Torque.Core;
    using GarageGames.Torque.Util;

    public interface ITickObject
    {
        void ProcessTick(Move move, float dt);
        void InterpolateTick(float k);
    }

    public class MoveButton
    {
        public bool Pushed { get; internal set; }
    }

    public class MoveStick
    {
        public float X { get; internal set; }
        public float Y { get; internal set; }
    }

    public class MoveTrigger
    {
        public float Value { get; internal set; }
    }

    /// <summary>What a player's bound sticks, triggers and buttons hold this tick.</summary>
    public class Move
    {
        public Move()
        {
            Buttons = new ReadOnlyArray<MoveButton>(Enumerable.Range(0, 16).Select(i => new MoveButton()).ToArray());
            Sticks = new ReadOnlyArray<MoveStick>(Enumerable.Range(0, 8).Select(i => new MoveStick()).ToArray());
            Triggers = new ReadOnlyArray<MoveTrigger>(Enumerable.Range(0, 8).Select(i => new MoveTrigger()).ToArray());
        }

        public ReadOnlyArray<MoveButton> Buttons { get; private set; }
        public ReadOnlyArray<MoveStick> Sticks { get; private set; }
        public ReadOnlyArray<MoveTrigger> Triggers { get; private set; }
    }

    public enum MoveMapTypes
    {
        StickAnalogHorizontal, StickAnalogVertical, StickDigitalUp, StickDigitalDown, StickDigitalLeft,
        StickDigitalRight, TriggerAnalog, Button
    }

    /// <summary>Calls each tick object every tick until its owner is unregistered.</summary>
    public class ProcessList
    {
        private class Callback
        {
            public TorqueObject Owner;
            public ITickObject Target;
            public float Priority;
        }

        private static readonly ProcessList _instance = new ProcessList();
        private readonly List<Callback> _callbacks = new List<Callback>();

        public static ProcessList Instance { get { return _instance; } }

        /// <summary>
        /// This stub never calls InterpolateTick and never reads UseInterpolation, whereas Torque X
        /// calls InterpolateTick between ticks when interpolation is used.
        /// </summary>
        public bool UseInterpolation { get; set; }
        public int TickMS { get; set; }

        public void AddTickCallback(TorqueObject owner, ITickObject obj)
        {
            AddTickCallback(owner, obj, 0.5f);
        }

        public void AddTickCallback(TorqueObject owner, ITickObject obj, float priority)
        {
            if (_callbacks.Any(c => c.Owner == owner && c.Target == obj))
                return;
            _callbacks.Add(new Callback { Owner = owner, Target = obj, Priority = priority });
        }

        internal void _Tick(float dt)
        {
            _callbacks.RemoveAll(c => !c.Owner.IsRegistered);
            foreach (Callback callback in _callbacks.OrderBy(c => c.Priority).ToArray())
            {
                if (!callback.Owner.IsRegistered)
                    continue;
                callback.Target.ProcessTick(PlayerManager.Instance._MoveFor(callback.Owner), dt);
            }
        }
    }

    /// <summary>
    /// The input devices: "gamepad0".."gamepad3" are devices 0..3, the keyboard 4, the mouse 5.
    /// Press, Release and SetValue stand for the devices; events reach the bound maps at the start
    /// of the next tick.
    /// </summary>
    public class InputManager
    {
        private static readonly InputManager _instance = new InputManager();
        private static readonly string[] _devices = { "gamepad0", "gamepad1", "gamepad2", "gamepad3", "keyboard", "mouse" };
        private readonly Dictionary<long, float> _values = new Dictionary<long, float>();
        private readonly List<Tuple<int, int, float>> _events = new List<Tuple<int, int, float>>();

        public static InputManager Instance { get { return _instance; } }

        public int FindDevice(string name)
        {
            return Array.IndexOf(_devices, name);
        }

        /// <summary>
        /// Both are empty in this stub and stop nothing, whereas in Torque X they stop gamepad
        /// vibration for one player or for all of them.
        /// </summary>
        public void StopVibration(int player) { }
        public void StopAllVibration() { }

        /// <summary>Presses a button or key (the device's part).</summary>
        public void Press(int device, int code) { SetValue(device, code, 1); }

        /// <summary>Releases a button or key (the device's part).</summary>
        public void Release(int device, int code) { SetValue(device, code, 0); }

        /// <summary>Sets a button, key, stick axis or trigger to a value (the device's part).</summary>
        public void SetValue(int device, int code, float value)
        {
            _values[_Key(device, code)] = value;
            _events.Add(Tuple.Create(device, code, value));
        }

        public float GetValue(int device, int code)
        {
            float value;
            return _values.TryGetValue(_Key(device, code), out value) ? value : 0;
        }

        /// <summary>Releases everything and drops pending events.</summary>
        public void Reset()
        {
            _values.Clear();
            _events.Clear();
        }

        private static long _Key(int device, int code) { return ((long)device << 32) | (uint)code; }

        /// <summary>
        /// Hands the pending events to the content control's map, then to the players' maps; an
        /// event the content control's map binds is taken by the screen and goes no further.
        /// </summary>
        internal void _ProcessEvents(InputMap contentMap)
        {
            Tuple<int, int, float>[] events = _events.ToArray();
            _events.Clear();
            foreach (Tuple<int, int, float> ev in events)
            {
                List<InputMap> maps = new List<InputMap>();
                if (contentMap != null)
                    maps.Add(contentMap);
                if (contentMap == null || !contentMap._Binds(ev.Item1, ev.Item2))
                    maps.AddRange(PlayerManager.Instance._Maps);
                foreach (InputMap map in maps)
                    map._Dispatch(ev.Item1, ev.Item2, ev.Item3);
            }
        }
    }

    public class InputMap
    {
        public delegate void MakeDelegate();
        public delegate void BreakDelegate();
        public delegate void ActionDelegate(float value);

        private class Command
        {
            public MakeDelegate Make;
            public BreakDelegate Break;
            public ActionDelegate Action;
            public bool Down;
        }

        internal class MoveBinding
        {
            public int Device, Code, Slot;
            public MoveMapTypes Type;
        }

        private readonly Dictionary<long, Command> _commands = new Dictionary<long, Command>();
        internal readonly List<MoveBinding> _moves = new List<MoveBinding>();

        private static long _Key(int device, int code) { return ((long)device << 32) | (uint)code; }

        public void BindCommand(int device, int objectCode, MakeDelegate makeDelegate, BreakDelegate breakDelegate)
        {
            _commands[_Key(device, objectCode)] = new Command { Make = makeDelegate, Break = breakDelegate };
        }

        public void BindAction(int device, int objectCode, ActionDelegate action)
        {
            _commands[_Key(device, objectCode)] = new Command { Action = action };
        }

        public void BindMove(int device, int objectCode, MoveMapTypes type, int slot)
        {
            _moves.RemoveAll(m => m.Device == device && m.Code == objectCode && m.Type == type);
            _moves.Add(new MoveBinding { Device = device, Code = objectCode, Type = type, Slot = slot });
        }

        public void ClearControls()
        {
            _commands.Clear();
            _moves.Clear();
        }

        internal bool _Binds(int device, int code) { return _commands.ContainsKey(_Key(device, code)); }

        internal void _Dispatch(int device, int code, float value)
        {
            Command command;
            if (!_commands.TryGetValue(_Key(device, code), out command))
                return;
            if (command.Action != null)
            {
                command.Action(value);
                return;
            }
            bool down = value != 0;
            if (down == command.Down)
                return;
            command.Down = down;
            if (down && command.Make != null)
                command.Make();
            else if (!down && command.Break != null)
                command.Break();
        }

        /// <summary>The Move this map makes from the current device state.</summary>
        internal Move _BuildMove()
        {
            Move move = new Move();
            foreach (MoveBinding binding in _moves)
            {
                float value = InputManager.Instance.GetValue(binding.Device, binding.Code);
                MoveStick stick = binding.Slot < move.Sticks.Count ? move.Sticks[binding.Slot] : null;
                switch (binding.Type)
                {
                    case MoveMapTypes.StickAnalogHorizontal: if (value != 0) stick.X = value; break;
                    case MoveMapTypes.StickAnalogVertical: if (value != 0) stick.Y = value; break;
                    case MoveMapTypes.StickDigitalUp: if (value != 0) stick.Y = 1; break;
                    case MoveMapTypes.StickDigitalDown: if (value != 0) stick.Y = -1; break;
                    case MoveMapTypes.StickDigitalLeft: if (value != 0) stick.X = -1; break;
                    case MoveMapTypes.StickDigitalRight: if (value != 0) stick.X = 1; break;
                    case MoveMapTypes.TriggerAnalog: if (value != 0) move.Triggers[binding.Slot].Value = value; break;
                    case MoveMapTypes.Button: if (value != 0) move.Buttons[binding.Slot].Pushed = true; break;
                }
            }
            return move;
        }
    }

    public class Player
    {
        public InputMap InputMap { get; } = new InputMap();
        public TorqueObject ControlObject { get; set; }
    }

    public class PlayerManager
    {
        private static readonly PlayerManager _instance = new PlayerManager();
        private readonly Player[] _players = { new Player(), new Player(), new Player(), new Player() };

        public static PlayerManager Instance { get { return _instance; } }

        public Player GetPlayer(int index) { return _players[index]; }

        internal IEnumerable<InputMap> _Maps { get { return _players.Select(p => p.InputMap); } }

        internal Move _MoveFor(TorqueObject owner)
        {
            foreach (Player player in _players)
                if (player.ControlObject == owner)
                    return player.InputMap._BuildMove();
            return null;
        }
    }
}
