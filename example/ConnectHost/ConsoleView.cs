// The host's view layer: prints the current view model of each view stack as "path = value" lines
// (reactive values read out) when something changes, and applies typed lines: "<stack> <path> <value>"
// sets an input, "<stack> <path>" executes a command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Connect.GUISupport;
using UniRx;

namespace ConnectHost
{
	class ConsoleView
	{
		readonly ViewStack[] stacks;
		readonly Dictionary<ViewStack, ViewModel> shown = new Dictionary<ViewStack, ViewModel>();
		readonly Dictionary<ViewStack, List<string>> lines = new Dictionary<ViewStack, List<string>>();
		// The latest value of each plain observable met, watched while its view model is shown.
		readonly Dictionary<object, object> latest = new Dictionary<object, object>();
		readonly List<IDisposable> watches = new List<IDisposable>();

		public ConsoleView(params ViewStack[] stacks)
		{
			this.stacks = stacks;
		}

		/// <summary>Once a frame: a new view model is printed whole, a changed value as its line.</summary>
		public void Update()
		{
			foreach (var stack in stacks) {
				var viewModel = stack.CurrentViewModel.Value;
				var isNew = !shown.TryGetValue(stack, out var before) || before != viewModel;
				if (isNew) {
					// Watches of the view model shown before end; the others are made again as met.
					watches.ForEach(watch => watch.Dispose());
					watches.Clear();
					latest.Clear();
				}
				var now = new List<string>();
				if (viewModel != null)
					Render(viewModel, "", now, 0);
				if (isNew) {
					Console.WriteLine($"[{stack.Name}] == {(viewModel == null ? "(empty)" : viewModel.GetType().Name)} ==");
					now.ForEach(line => Console.WriteLine($"[{stack.Name}]   {line}"));
				} else {
					foreach (var line in now.Except(lines[stack]))
						Console.WriteLine($"[{stack.Name}] {line}");
				}
				shown[stack] = viewModel;
				lines[stack] = now;
			}
		}

		void Render(object value, string path, List<string> output, int depth)
		{
			switch (value) {
			case null:
			case string _:
			case ValueType _:
				output.Add($"{path} = {value ?? "null"}");
				return;
			case UnityEngine.Texture2D texture:
				output.Add($"{path} = (texture {texture.width}x{texture.height})");
				return;
			case UnityEngine.Object unityObject:
				output.Add($"{path} = ({unityObject.GetType().Name})");
				return;
			case ReactiveCommand<Unit> command:
				output.Add($"{path} = (command{(command.CanExecute.Value ? "" : ", disabled")})");
				return;
			}
			var type = value.GetType();
			if (ObservedType(type) != null) {
				// A reactive value shows its Value, any other observable its latest value.
				var valueProperty = type.GetProperty("Value");
				Render(valueProperty != null ? valueProperty.GetValue(value) : Latest(value), path, output, depth);
				return;
			}
			if (depth > 6)
				return;
			if (value is IEnumerable items && !(value is ViewModel)) {
				var list = items.Cast<object>().ToList();
				if (list.All(item => item is string || item is ValueType))
					output.Add($"{path} = [{string.Join(", ", list)}]");
				else
					for (var i = 0; i < list.Count; i++)
						Render(list[i], Join(path, i.ToString()), output, depth + 1);
				return;
			}
			foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
				Render(property.GetValue(value), Join(path, property.Name), output, depth + 1);
			foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				Render(field.GetValue(value), Join(path, field.Name), output, depth + 1);
		}

		static string Join(string path, string name) => path.Length == 0 ? name : path + "." + name;

		static Type ObservedType(Type type) => type.GetInterfaces().Concat(new[] { type })
			.FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IObservable<>))?.GetGenericArguments()[0];

		object Latest(object observable)
		{
			if (!latest.ContainsKey(observable)) {
				latest[observable] = "(no value yet)";
				var watch = typeof(ConsoleView).GetMethod(nameof(Watch), BindingFlags.NonPublic | BindingFlags.Instance)
					.MakeGenericMethod(ObservedType(observable.GetType()));
				watches.Add((IDisposable)watch.Invoke(this, new[] { observable }));
			}
			return latest[observable];
		}

		IDisposable Watch<T>(IObservable<T> observable) => observable.Subscribe(v => latest[observable] = v);

		/// <summary>A property, field or list item by name; printed paths step through reactive values.</summary>
		static object Member(object target, string name)
		{
			if (target is IList list && int.TryParse(name, out var index))
				return list[index];
			var type = target.GetType();
			var property = type.GetProperty(name);
			var field = type.GetField(name);
			if (property == null && field == null) {
				var value = type.GetProperty("Value") ?? throw new MissingMemberException(type.Name, name);
				return Member(value.GetValue(target), name);
			}
			return property != null ? property.GetValue(target) : field.GetValue(target);
		}

		/// <summary>Applies a typed line; runs on the frame loop.</summary>
		public void Input(string line)
		{
			var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			var stack = stacks.FirstOrDefault(s => words.Length > 1 && s.Name.Equals(words[0], StringComparison.OrdinalIgnoreCase));
			if (stack == null) {
				Console.WriteLine($"Type \"<stack> <path>\" to execute a command, \"<stack> <path> <value>\" to set an input (stacks: {string.Join(", ", stacks.Select(s => s.Name))}; paths as printed), \"sms <sender> <text>\" to receive an SMS, \"quit\" to end.");
				return;
			}
			try {
				object target = stack.CurrentViewModel.Value;
				foreach (var name in words[1].Split('.'))
					target = Member(target, name);
				if (target is ReactiveCommand<Unit> command)
					Console.WriteLine(command.Execute(Unit.Default) ? $"> executed {words[1]}" : $"> {words[1]} cannot execute now");
				else {
					var property = target.GetType().GetProperty("Value");
					var valueType = property.PropertyType;
					var text = words.Length > 2 ? words[2] : "";
					property.SetValue(target, valueType.IsEnum ? Enum.Parse(valueType, text, true) : Convert.ChangeType(text, valueType));
					Console.WriteLine($"> set {words[1]} = {text}");
				}
			} catch (Exception e) {
				Console.WriteLine($"> cannot apply \"{line}\": {e.GetBaseException().Message}");
			}
		}
	}
}
