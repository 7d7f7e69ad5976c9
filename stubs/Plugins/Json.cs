// Stand-in for the Json class TrackProgression calls: it hands the parsing to System.Text.Json. An
// object comes back as a Dictionary<string, object> whose values' ToString() give the strings.
using System.Collections.Generic;
using System.Text.Json;

public static class Json {
	public static object Deserialize(string json) {
		return JsonSerializer.Deserialize<Dictionary<string, object>>(json);
	}
}
