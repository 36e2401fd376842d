// Stands in for DevExpress (DevExpress.Xpf.Core.ServerMode.EntityServerModeDataSource): exposes the rows
// of a queryable source, keyed by the property named in KeyExpression, as Data.
using System.Linq;
using System.Windows;
using DevExpress.Data.Linq;

namespace DevExpress.Xpf.Core.ServerMode
{
    public class EntityServerModeDataSource : FrameworkElement
    {
        public static readonly DependencyProperty QueryableSourceProperty = DependencyProperty.Register(
            nameof(QueryableSource), typeof(IQueryable), typeof(EntityServerModeDataSource),
            new PropertyMetadata(null, (d, e) => ((EntityServerModeDataSource)d).Reload()));

        public static readonly DependencyProperty KeyExpressionProperty = DependencyProperty.Register(
            nameof(KeyExpression), typeof(string), typeof(EntityServerModeDataSource),
            new PropertyMetadata(null, (d, e) => ((EntityServerModeDataSource)d).Reload()));

        private static readonly DependencyPropertyKey DataPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Data), typeof(object), typeof(EntityServerModeDataSource), new PropertyMetadata(null));

        public static readonly DependencyProperty DataProperty = DataPropertyKey.DependencyProperty;

        public IQueryable QueryableSource
        {
            get => (IQueryable)GetValue(QueryableSourceProperty);
            set => SetValue(QueryableSourceProperty, value);
        }

        public string KeyExpression
        {
            get => (string)GetValue(KeyExpressionProperty);
            set => SetValue(KeyExpressionProperty, value);
        }

        public object Data => GetValue(DataProperty);

        public void Reload()
        {
            SetValue(DataPropertyKey, QueryableSource == null ? null : new EntityServerModeSource { QueryableSource = QueryableSource, KeyExpression = KeyExpression });
        }
    }
}
