// Stand-in for the LiveCharts chart library, which NuGet doesn't serve here: only the members
// that the image-quality panel calls. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    /// <summary>
    /// A notifying collection of chart points.
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>
    {
    }

    /// <summary>
    /// Keeps the mapper registered for each point type.
    /// </summary>
    public static class Charting
    {
        private static readonly Dictionary<Type, object> mappers = new Dictionary<Type, object>();

        public static void For<T>(object mapper)
        {
            lock (mappers)
            {
                mappers[typeof(T)] = mapper;
            }
        }
    }
}

namespace LiveCharts.Configurations
{
    /// <summary>
    /// Maps a point to its X and Y.
    /// </summary>
    public class CartesianMapper<T>
    {
        public Func<T, double> XMapper { get; private set; }

        public Func<T, double> YMapper { get; private set; }

        public CartesianMapper<T> X(Func<T, double> mapper)
        {
            XMapper = mapper;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> mapper)
        {
            YMapper = mapper;
            return this;
        }
    }

    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }
}
