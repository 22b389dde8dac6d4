/*
 * Writes analytics events to the Unity log instead of sending them anywhere. Each helper builds a
 * ParameterBuilder of name/value pairs and passes it, with an event name, to Log, which prints one
 * line. The pairs always appear in the order the helper adds them. Every Add returns the same
 * builder so calls can be chained, and only ToString reads the collected pairs.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// Analytics events. There is no analytics service here, so each event is written to the log
    /// as its name and its parameters.
    /// </summary>
    public static class Events
    {
        public enum Category
        {
            Item
        }

        public enum Currency
        {
            Coin
        }

        public class ParameterBuilder
        {
            /// <summary>
            /// A list rather than a dictionary, so pairs keep the order they were added in and a
            /// repeated name is kept twice instead of replacing the first.
            /// </summary>
            private readonly List<KeyValuePair<string, object>> _parameters = new List<KeyValuePair<string, object>>();

            public static ParameterBuilder Create()
            {
                return new ParameterBuilder();
            }

            /// <summary>
            /// Returns this builder, not a copy, so a chain of Add calls all fill the same list.
            /// </summary>
            public ParameterBuilder Add(string name, int value)
            {
                _parameters.Add(new KeyValuePair<string, object>(name, value));
                return this;
            }

            public ParameterBuilder Add(string name, string value)
            {
                _parameters.Add(new KeyValuePair<string, object>(name, value));
                return this;
            }

            /// <summary>
            /// Joins pairs as name=value separated by a comma and space; e.g. Add("item",
            /// "sword").Add("number", 3) gives "item=sword, number=3", and an empty builder gives
            /// an empty string.
            /// </summary>
            public override string ToString()
            {
                var text = new StringBuilder();
                for (int i = 0; i < _parameters.Count; i++)
                {
                    text.Append(i == 0 ? "" : ", ").Append(_parameters[i].Key).Append('=').Append(_parameters[i].Value);
                }
                return text.ToString();
            }
        }

        public static void Log(string eventName, ParameterBuilder parameters = null)
        {
            // The doubled braces print as literal braces around the parameters. A null builder
            // formats as nothing, so Log("x") prints "Analytics: x {}".
            Debug.Log(string.Format("Analytics: {0} {{{1}}}", eventName, parameters));
        }

        public static void LevelStart(string level, int attempt, ParameterBuilder parameters)
        {
            // A builder passed in is extended in place: level and attempt go after the caller's
            // own pairs. LevelStart("3", 2, null) logs "level_start {level=3, attempt=2}".
            Log("level_start", (parameters ?? ParameterBuilder.Create()).Add("level", level).Add("attempt", attempt));
        }

        public static void ItemAction(string action, string item, Category category, int number)
        {
            // Enum values are written by their names, so Category.Item appears as category=Item.
            Log("item_action", ParameterBuilder.Create().Add("action", action).Add("item", item)
                .Add("category", category.ToString()).Add("number", number));
        }

        public static void BuyItem(string item, Category category, int number)
        {
            Log("buy_item", ParameterBuilder.Create().Add("item", item).Add("category", category.ToString()).Add("number", number));
        }

        public static void CurrencyFlow(string reason, int change, Currency currency)
        {
            // The change is logged as the signed int it is given, so a spend of 50 prints
            // change=-50.
            Log("currency_flow", ParameterBuilder.Create().Add("reason", reason).Add("change", change)
                .Add("currency", currency.ToString()));
        }
    }
}
