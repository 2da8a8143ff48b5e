/*
 * Decides whether a metadata string entry passes a user-set text filter by comparing it with Value
 * under the chosen operator, ignoring case under the current culture; LoadFrom copies the operator
 * and value from another filter of the same kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.NodeData;

namespace INPUT.ViewModels.Nodes
{
    public class StringFilter : ObservableObject, ICategoryFilter
    {
        private StringFilterOperator _Operator;
        public StringFilterOperator Operator { get => _Operator; set => SetProperty(ref _Operator, value); }

        private string _Value;
        public string Value { get => _Value; set => SetProperty(ref _Value, value); }

        public IList<string> Values { get; } = new ObservableCollection<string>();

        public bool IsMatch(Metadata metadata, string key)
        {
            var value = metadata?.Get<string>(key);

            // A missing or empty metadata value never matches, and an empty filter Value matches
            // nothing rather than everything.
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(Value))
                return false;

            return Operator switch
            {
                StringFilterOperator.Contains => value.Contains(Value, StringComparison.CurrentCultureIgnoreCase),
                StringFilterOperator.StartsWith => value.StartsWith(Value, StringComparison.CurrentCultureIgnoreCase),
                _ => throw new InvalidOperationException($"Invalid string filter operator {Operator}"),
            };
        }

        public void LoadFrom(ICategoryFilter filter)
        {
            // A filter of any other type is ignored, and this filter's settings stay unchanged.
            if (filter is StringFilter both) 
            {
                Operator = both.Operator;
                Value = both.Value;
            }
        }
    }
}
