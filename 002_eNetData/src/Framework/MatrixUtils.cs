using UnityEngine;

public static class MatrixUtils
{
	/// <summary>
	/// Turns a square pattern drawn facing forward (row 0 toward +z, column 0 toward -x) to face
	/// direction, taken as the nearest of right, back and left. A cell at row y, column x of an n by
	/// n pattern goes to [x][n-1-y] facing right, [n-1-y][n-1-x] facing back and [n-1-x][y] facing
	/// left.
	/// </summary>
	public static int[][] RotateMatrix(int[][] matrix, Vector3 direction)
	{
		int n = matrix.Length;
		int[][] result = new int[n][];
		for (int i = 0; i < n; ++i)
		{
			result[i] = new int[n];
		}

		bool sideways = Mathf.Abs(direction.x) > Mathf.Abs(direction.z);
		for (int y = 0; y < n; ++y)
		{
			for (int x = 0; x < n; ++x)
			{
				if (sideways && direction.x > 0f)
				{
					result[x][n - 1 - y] = matrix[y][x];
				}
				else if (sideways)
				{
					result[n - 1 - x][y] = matrix[y][x];
				}
				else if (direction.z < 0f)
				{
					result[n - 1 - y][n - 1 - x] = matrix[y][x];
				}
				else
				{
					result[y][x] = matrix[y][x];
				}
			}
		}
		return result;
	}
}
