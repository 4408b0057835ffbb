/*
 * Lets the user drag a template part named PartSplitter to change the height given to the
 * enclosing RuleTable's columns. Pressing the splitter captures the mouse and stores the press
 * point. Each move while pressed turns the vertical drag into a height clamped between MinHeight
 * and MaxHeight and passes it to the table. Releasing ends capture and calls the table with NaN.
 * The table is found among the ancestors on the first move and then kept.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
   public class ColumnHeader : ContentControl
    {
       private IInputElement inputElement;
       private Point? pointPressed;
       private RuleTable table;

       public override void OnApplyTemplate()
       {
           base.OnApplyTemplate();
           inputElement = Template.FindName("PartSplitter", this) as Rectangle;

           if (inputElement == null) return;
           inputElement.MouseLeftButtonDown += SplitterMouseLeftButtonDown;
           inputElement.MouseMove += SplitterMouseMove;
           inputElement.MouseLeftButtonUp += SplitterMouseLeftButtonUp;
       }

       private void SplitterMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
       {
           inputElement.ReleaseMouseCapture();
           pointPressed = null;
           if (table != null)
           {
               table.ResizeColumns(double.NaN); 
           }
           e.Handled = true;
       }
       
       private void SplitterMouseMove(object sender, MouseEventArgs e)
       {
           // Moves that arrive without a press, such as hovering, do nothing.
           if (pointPressed == null) return;
           if (table == null)
               table = this.FindParent<RuleTable>();
           // Both points are relative to the splitter: pressed at Y=2, now at Y=12 with Height 30
           // gives 40, which is then clamped to the height limits.
           double delta = e.GetPosition(inputElement).Y - pointPressed.Value.Y;   
           double newValue = Height + delta;
           if (newValue < MinHeight)
               ResizeColumns(MinHeight);
           else if (newValue > MaxHeight)
               ResizeColumns(MaxHeight);
           else
               ResizeColumns(newValue);
           e.Handled = true;
       }

       private void ResizeColumns(double offset)
       {
           if (table != null)
               table.ResizeColumns(offset);
       }
      
      
       private void SplitterMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
       {
           pointPressed = e.GetPosition(inputElement);
           Mouse.Capture(inputElement);
           e.Handled = true;
       }
    }
}
