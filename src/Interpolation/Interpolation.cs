namespace Elvezo.Core.Interpolation
{
    /// 
    /// Takes a sorted array of points in some domain, with associated values, builds an interpolant 
    /// that is able to calculate the value at points in that domain.
    /// 
    /// An array of points in the order of: lower[i-1]<upper[i]<lower[i+1], for all i>0. 
    /// Points are not required to be equidistant from each other.
    /// 
    /// Associated values for each of the points.
    /// 
    /// Array of same length as points, with the coefficients associated with each point. 
    /// Depending on the domain of the parameters, this gives an interpolating 
    /// function on the on interval [points.StartTime <-> points[points.Count-1].
    /// 
    /// 
    /// If the domain of the function is defined on an interval, extrapolation rules must be 
    /// stated as well.
    /// 

    public delegate IInterpolation InterpolationFunction(double[] points, double[] values);


    /// 
    /// Takes a point in the domain of a function, and calculates the value using some interpolation.
    /// 

    public interface IInterpolation
    {
        double Interpolate(double t);
    }
}
